/*
 * Places a label with the configured separator text, in the given CSS class, between the rows of a
 * list; SearchBreadCrumbs uses it between filter crumbs. Only a template built for Separator rows
 * adds the label, so other types render nothing.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.SharePoint.Portal.ExtendedSearch.WebControls
{
  public class SeparatorTemplate:Control,INamingContainer, ITemplate 
  {
    #region variables 
    private ListItemType _type;
    private string _separator;
    private string _cssClass;
    #endregion
    #region constructor
    public SeparatorTemplate(ListItemType type,string cssClass,string separator)
    {
      _type = type;
      _cssClass = cssClass;
      _separator = separator;
    }

    #endregion
    #region ITemplate Members

    public void InstantiateIn(Control container)
    {
      Label sep = new Label();
      sep.EnableViewState = false;
      sep.Text = _separator;
      sep.CssClass = _cssClass;

      switch(_type)
      {
        case ListItemType.Header :
          break;
        case ListItemType.Separator :
          container.Controls.Add(sep);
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
