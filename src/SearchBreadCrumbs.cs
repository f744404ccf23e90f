/*
 * Shows the current search as breadcrumbs: a header with the keywords and, below it, one crumb per
 * filter in the query. CreateChildControls reads the query through Utility.ExtractQuery and turns
 * its filters into a dictionary. It then binds a DataList whose rows come from CrumbTemplate and
 * whose separators come from SeparatorTemplate, so each crumb's link returns to the same page
 * without that filter. The public properties hold shared display settings that can be edited in
 * the browser and are read when the controls are built. BreadCrumbsTable stacks the header and the
 * list in a two-row table.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using System.Web.UI.HtmlControls;

namespace Microsoft.SharePoint.Portal.ExtendedSearch.WebControls
{
  [ToolboxData("<{0}:SearchBreadCrumbs runat=server></{0}:SearchBreadCrumbs>")]
  [XmlRoot(Namespace="Microsoft.SharePoint.Portal.ExtendedSearch")]
  public class SearchBreadCrumbs:System.Web.UI.WebControls.WebParts.WebPart
  {
    #region private variables  
    private string _scope;
    private string _k;
    private int _start;
    private string _v;
    private NameValueCollection _properties;

    private string _headerCss;
    private string _facetCss;
    private string _separator;
    private string _facetContainerCss;
    private string _containerCss;
    private int _repeatColumns;
      
    #endregion
    #region public properties
  
    /// <summary>
    /// Shared personalization keeps one value for all users, and WebBrowsable lets it be edited in
    /// the tool pane. The other settings below follow the same pattern.
    /// </summary>
    [WebBrowsable(true),
     FriendlyName("Repeat Columns"),
     Category("Results Display"),
     PersistenceMode(PersistenceMode.InnerProperty),
     Personalizable(PersonalizationScope.Shared),
     System.ComponentModel.Description("Number of table columns.")]
    public int RepeatColumns
    {
      get{return _repeatColumns;}
      set{_repeatColumns = value;}
    }
    [WebBrowsable(true),
     FriendlyName("Container CSS Class"),
     Category("Results Display"),
     PersistenceMode(PersistenceMode.InnerProperty),
     Personalizable(PersonalizationScope.Shared),
     System.ComponentModel.Description("Select CSS class for the entire container.")]
    public string ContainerCss
    {
      get{return _containerCss;}
      set{_containerCss = value;}
    }
    
    [WebBrowsable(true),
     FriendlyName("Keyword CSS Class"),
     Category("Results Display"),
     PersistenceMode(PersistenceMode.InnerProperty),
     Personalizable(PersonalizationScope.Shared),
     System.ComponentModel.Description("Select CSS class for the keyword.")]
    public string HeaderCss
    {
      get{return _headerCss;}
      set{_headerCss = value;}
    }

    [WebBrowsable(true),
     FriendlyName("Facet Container CSS Class"),
     Category("Results Display"),
     PersistenceMode(PersistenceMode.InnerProperty),
     Personalizable(PersonalizationScope.Shared),
     System.ComponentModel.Description("Select CSS class for the facet container.")]
    public string FacetContainerCss
    {
      get{return _facetContainerCss;}
      set{_facetContainerCss = value;}
    }

    [WebBrowsable(true),
     FriendlyName("Facet CSS Class"),
     Category("Results Display"),
     PersistenceMode(PersistenceMode.InnerProperty),
     Personalizable(PersonalizationScope.Shared),
     System.ComponentModel.Description("Select CSS class for the facet header.")]
    public string FacetCss
    {
      get{return _facetCss;}
      set{_facetCss = value;}
    }

    [WebBrowsable(true),
     FriendlyName("Bread Separator"),
     Category("Results Display"),
     PersistenceMode(PersistenceMode.InnerProperty),
     Personalizable(PersonalizationScope.Shared),
     System.ComponentModel.Description("Will be used to separate bread crumbs.")]
    public string Separator
    {
      get{return _separator;}
      set{_separator = value;}
    }

    #endregion

    #region Overrides
    protected override void CreateChildControls()
    {
            base.CreateChildControls();

      try
      {

        if (this.Context.Request.QueryString != null)
        {

          // Keywords, scope, start, view and filters are all read from the request's k, s, start
          // and v parameters.
          SearchQuery query = Utility.ExtractQuery();
          _k = query.Keywords;
          _scope = query.Scope;
          _start = query.Start;
          _v = query.View;
          _properties = query.Properties;

          //convert name value to list dict for datalist binding
          ListDictionary ld = new ListDictionary();
          // The NameValueCollection indexer joins repeated values with commas, so region:"west"
          // and region:"east" become one entry "west,east". CrumbTemplate splits that entry again,
          // so the crumb's link removes both filters. Keys come out distinct, so Add never meets a
          // duplicate.
          foreach(string property in _properties)
            ld.Add(property,_properties[property]);
      

          Label header = new Label();
          header.EnableViewState = false;
            header.CssClass = _headerCss;
          // The keywords are HTML-encoded before they reach the page; with no keywords the header
          // is empty.
          header.Text = string.IsNullOrEmpty(_k) ? "" : "Search for:" + HttpUtility.HtmlEncode(_k);

        DataList dl = new DataList();
        dl.CssClass = _facetContainerCss;
        dl.CellPadding = 2;
        dl.CellSpacing = 0;
        dl.RepeatLayout = RepeatLayout.Table;
        dl.RepeatColumns = _repeatColumns;

        // CrumbTemplate reads the current query string and path when it is constructed, so it must
        // be built during a request.
        dl.ItemTemplate = new CrumbTemplate(ListItemType.Item,_facetCss);
        dl.SeparatorTemplate = new SeparatorTemplate(ListItemType.Separator,_facetCss,_separator);

        dl.DataSource = ld;
        // Binding creates one row per filter and fires the template handlers that fill in each
        // crumb's text and link.
        dl.DataBind();

        this.Controls.Add(BreadCrumbsTable(header,dl));
      }
      }
      catch(Exception exc)
      {
        // Any exception raised while building shows its message in place of the crumbs.
        Label exception = new Label();
        exception.Text = exc.Message;
        this.Controls.Add(exception);
      }
    }
    #endregion

      #region private support methods
    /// <summary>
    /// Puts the keyword control in the first row and the crumb list in the second, both in cells
    /// that do not wrap, inside a table carrying the container CSS class.
    /// </summary>
    private HtmlTable BreadCrumbsTable(Control keyword, Control metas)
    {
      HtmlTable table = new HtmlTable();
      table.Attributes.Add("class" ,_containerCss);
      table.CellPadding = 2;
      table.CellSpacing = 0;
      table.Border = 0;

      HtmlTableRow headerRow = new HtmlTableRow();
      HtmlTableCell headerCell = new HtmlTableCell();
      headerCell.Controls.Add(keyword);
      headerCell.NoWrap = true;

      headerRow.Cells.Add(headerCell);
      table.Rows.Add(headerRow);

      //metas:
      HtmlTableRow metasRow = new HtmlTableRow();
      HtmlTableCell metasCell = new HtmlTableCell();
      metasCell.NoWrap = true;

      metasCell.Controls.Add(metas);
      metasRow.Cells.Add(metasCell);


      table.Rows.Add(metasRow);

      return table;
    }    

    #endregion
  }
}
