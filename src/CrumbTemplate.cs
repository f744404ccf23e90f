using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Web;
using System.Collections.Specialized;

namespace Microsoft.SharePoint.Portal.ExtendedSearch.WebControls
{
  /// <summary>
  /// Item template for one breadcrumb. It shows "name:value" and a link marked "x" that reloads the
  /// page with that filter removed from the query string.
  /// </summary>
  public class CrumbTemplate:Control,INamingContainer, ITemplate
  {
    private ListItemType _type;
    private string _cssClass;
    private string _qs = string.Empty;
    private string _path;

    #region constructor
    public CrumbTemplate(ListItemType type,string cssClass)
    {
      _type = type;
      _cssClass = cssClass;

      // The query string and path are captured once, when the template is built. Every name and
      // value is encoded as GetUrl encodes a filter, so each link removes only its own filter.
      NameValueCollection query = HttpContext.Current.Request.QueryString;
      foreach (string name in query)
        foreach (string value in query.GetValues(name))
          _qs += (_qs.Length > 0 ? "&" : "") + HttpUtility.UrlEncode(name) + "=" + HttpUtility.UrlEncode(value);
      _path = HttpContext.Current.Request.Url.AbsolutePath;
    }
    #endregion
    #region ITemplate Members

    public void InstantiateIn(Control container)
    {
      HyperLink link = new HyperLink();
      link.Text = "x";//kills link
      link.EnableViewState = false;

      Label facet = new Label();
      facet.EnableViewState = false;

      switch(_type)
      {
        case  ListItemType.Header :
          break;
        case ListItemType.Item :
          link.DataBinding += new EventHandler(link_DataBinding);
          facet.DataBinding += new EventHandler(facet_DataBinding);

          container.Controls.Add(new LiteralControl(string.Format("<SPAN class=\"{0}\">",_cssClass)));
          container.Controls.Add(facet);
          container.Controls.Add(new LiteralControl("<SUP>("));
          container.Controls.Add(link);
          container.Controls.Add(new LiteralControl(")</SUP></SPAN>"));
          break;
        case ListItemType.AlternatingItem :
          break;
        case ListItemType.Footer :
          break;
      }
    }

    private void facet_DataBinding(object sender, EventArgs e)
    {
      Label label = (Label)sender;
      IDataItemContainer row = (IDataItemContainer)label.NamingContainer;
      System.Collections.DictionaryEntry pair = (System.Collections.DictionaryEntry)row.DataItem;

      string facetName = pair.Key.ToString();
      string facetValue = pair.Value.ToString();

      label.Text = HttpUtility.HtmlEncode(string.Format("{0}:{1}",facetName,facetValue));
    }
    private void link_DataBinding(object sender, EventArgs e)
    {
      HyperLink link = (HyperLink)sender;
      IDataItemContainer row = (IDataItemContainer)link.NamingContainer;
      // The row must be a DictionaryEntry, which is what binding a ListDictionary yields.
      System.Collections.DictionaryEntry pair = (System.Collections.DictionaryEntry)row.DataItem;

      string facetName = pair.Key.ToString();
      string facetValue = pair.Value.ToString();

      link.NavigateUrl = GetUrl(facetName,facetValue);
    }
    #endregion

    private string GetUrl(string facetName, string facetValue) 
    {
      string url = _path;

      // Each filter is encoded and escaped, so it is matched as plain text. A crumb merged from a
      // repeated name, such as a:"x,z", stands for a:"x" and a:"z" and removes both.
      string find = string.Empty;
      foreach (string value in facetValue.Split(','))
        find += "|" + Regex.Escape(HttpUtility.UrlEncode(facetName + ":\"" + value + "\""));
      Regex reg = new Regex(find.Substring(1));
        url = url + "?" + reg.Replace(_qs,"");

			// Removing a filter can leave two encoded spaces ("++") where it stood. Only one pair is
			// collapsed per occurrence, so three become two.
			return url.Replace("++","+");
    }    
	}
}
