/*
 * Builds the rows of a facet list: each item becomes a one-cell table holding a link button with
 * the facet text, followed by a label with its hit count. Each row's data item must be a
 * KeyValuePair<string, int> holding the facet text and its count, because both handlers cast to it
 * when the list binds. Only Item rows get controls, so a template built for any other row type
 * leaves its container empty.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.SharePoint.Portal.ExtendedSearch.WebControls
{
    public class FacetTemplate : Control, INamingContainer, ITemplate
    {
        private ListItemType _type;
        private string _cssClass;
        /// <summary>
        /// Longest facet text shown before it is cut. It is 20 unless the three-argument
        /// constructor sets another value.
        /// </summary>
        private short _cropMax = 20;

        public FacetTemplate(ListItemType type, string cssClass)
        {
            _type = type;
            _cssClass = cssClass;
        }
        
        public FacetTemplate(ListItemType type, string cssClass,short cropMax)
        {
            _type = type;
            _cssClass = cssClass;
            _cropMax = cropMax;
        }

        public void InstantiateIn(Control container)
        {
            LinkButton link = new LinkButton();
            link.CssClass = _cssClass;

            Label hits = new Label();

            switch (_type)
            {
                case ListItemType.Header:
                    break;
                case ListItemType.Item:
                    // These handlers run when the list calls DataBind. By then the controls below
                    // are already inside the row, so each handler can reach the row's data item
                    // through its naming container.
                    link.DataBinding += new EventHandler(link_DataBinding);
                    container.Controls.Add(new LiteralControl("\r\n                        <table border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class=\"" + _cssClass + 
                        "\" width=\"100%\">\r\n                            <tr>\r\n                                <td nowrap=\"nowrap\" width=\"100%\">"));
                    container.Controls.Add(link);
                    container.Controls.Add(hits);
                    container.Controls.Add(new LiteralControl("</td></tr></table>"));
                    hits.DataBinding += new EventHandler(hits_DataBinding);
                    break;
                case ListItemType.AlternatingItem:
                    break;
                case ListItemType.Footer:
                    break;
            }
        }

        private void hits_DataBinding(object sender, EventArgs e)
        {
            Label lbl = (Label)sender;
            IDataItemContainer row = (IDataItemContainer)lbl.NamingContainer;
            System.Collections.Generic.KeyValuePair<string, int> facet =
                (System.Collections.Generic.KeyValuePair<string, int>)row.DataItem;
            lbl.Text = " (" + facet.Value.ToString() + ")";
        }

        private void link_DataBinding(object sender, EventArgs e)
        {
            LinkButton link = (LinkButton)sender;
            IDataItemContainer row = (IDataItemContainer)link.NamingContainer;
            System.Collections.Generic.KeyValuePair<string, int> facet =
                (System.Collections.Generic.KeyValuePair<string, int>)row.DataItem;
            string value = facet.Key;
            // Example with the default of 20: a 25-character text shows its first 20 characters
            // plus "...", and the full text moves to the tooltip.
            if (value.Length > _cropMax)
            {
                link.ToolTip = value;
                link.Text = value.Remove(_cropMax) + "...";
            }
            else
                link.Text = value;
            link.CommandName = "SelectFacet";
            // The command argument carries the facet text, so a handler of "SelectFacet" knows
            // which facet was clicked.
            link.CommandArgument = facet.Key;
        }
    }
}
