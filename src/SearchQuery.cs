/*
 * Holds one search query in five fields, each behind a plain get/set property with no checks, so
 * null keywords or a negative start are stored as given; Properties is a NameValueCollection,
 * which can keep several values under one name.
 */
using System.Collections.Specialized;

namespace Microsoft.SharePoint.Portal.ExtendedSearch.WebControls
{
  /// <summary>
  /// A search query as read from the query string: keywords, scope, view, start and filters.
  /// </summary>
  internal class SearchQuery
  {
    #region private variables
    private string _keywords;
    private string _scope;
    private string _view;
    private int _start;
    /// <summary>
    /// Stays null until a caller assigns a collection.
    /// </summary>
    private NameValueCollection _properties;
    #endregion
    #region public properties
    public string Keywords
    {
      get{return _keywords;}
      set{_keywords = value;}
    }
    public string Scope
    {
      get{return _scope;}
      set{_scope = value;}
    }
    public string View
    {
      get{return _view;}
      set{_view = value;}
    }
    public int Start
    {
      get{return _start;}
      set{_start = value;}
    }
    public NameValueCollection Properties
    {
      get{return _properties;}
      set{_properties = value;}
    }
    #endregion
  }
}
