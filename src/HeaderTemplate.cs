/*
 * Renders a list header as a one-cell table, using the given CSS class, around a link whose text
 * is the given header. Only Header rows get controls; a template built with any other type leaves
 * its container empty.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.SharePoint.Portal.ExtendedSearch.WebControls
{
  public class HeaderTemplate:Control,INamingContainer, ITemplate 
  {
    #region variables 
    private ListItemType _type;
    private string _header;
    private string _cssClass;
    #endregion
    #region constructor
    public HeaderTemplate(ListItemType type,string cssClass,string header)
    {
      _type = type;
      _cssClass = cssClass ;
      _header = header;
    }

    #endregion
    #region ITemplate Members

    public void InstantiateIn(Control container)
    {
      // The link has no NavigateUrl, so it shows the header text styled by the class without
      // leading anywhere.
      HyperLink header = new HyperLink();
      header.EnableViewState = false;
      header.Text = _header;
      header.CssClass = _cssClass;

      switch(_type)
      {
        case ListItemType.Header :
          container.Controls.Add(new LiteralControl("\r\n                        <table border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class=\"" + _cssClass +
            "\" width=\"100%\">\r\n                            <tr>\r\n                                <td width=\"100%\">"));
          container.Controls.Add(header);
          container.Controls.Add(new LiteralControl("</td></tr></table>"));

          break;
        case ListItemType.Separator :
          break;
        case ListItemType.AlternatingItem :
          break;
        case ListItemType.Footer :
          break;
      }
    }
    #endregion
  }
}
