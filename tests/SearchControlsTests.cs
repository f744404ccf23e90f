/*
 * These xUnit tests check the SearchBreadCrumbs web part by the control tree it builds for a given
 * query string, and check the crumb, header and facet templates alone by binding them to a
 * DataList. In the tree, a table holds the header label in its first row and the crumb list in its
 * second. Each crumb item holds an opening span literal at index 0, the crumb label at index 1 and
 * the removal link at index 3.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.SharePoint.Portal.ExtendedSearch.WebControls;
using Xunit;

namespace ExtendedSearch.WebControls.Tests
{
  public class SearchControlsTests
  {
    #region helpers
    // Builds the web part for a request of results.aspx with the given query string and lets it
    // create its children, as a page does before rendering.
    private static SearchBreadCrumbs BreadCrumbs(string query)
    {
      // This context must be current before the part builds its children, since they come from
      // this request's query string; the response output is thrown away.
      HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/results.aspx", query),
        new HttpResponse(TextWriter.Null));
      SearchBreadCrumbs part = new SearchBreadCrumbs();
      part.RepeatColumns = 3;
      part.ContainerCss = "container";
      part.HeaderCss = "header";
      part.FacetContainerCss = "facetContainer";
      part.FacetCss = "facet";
      part.Separator = " &gt; ";
      // FindControl calls EnsureChildControls, so this makes the part create its children now; the
      // id matches nothing.
      part.FindControl("none");
      return part;
    }

    private static HtmlTable Table(SearchBreadCrumbs part)
    {
      // Assert.Single also fails when the part shows its error label instead of the table.
      return Assert.IsType<HtmlTable>(Assert.Single(part.Controls));
    }

    private static Label Header(SearchBreadCrumbs part)
    {
      return (Label)Table(part).Rows[0].Cells[0].Controls[0];
    }

    private static DataList Crumbs(SearchBreadCrumbs part)
    {
      return (DataList)Table(part).Rows[1].Cells[0].Controls[0];
    }

    // The crumb items of the list; Mono's DataList.Items holds the separators too.
    private static List<DataListItem> CrumbItems(SearchBreadCrumbs part)
    {
      List<DataListItem> items = new List<DataListItem>();
      foreach (DataListItem item in Crumbs(part).Controls)
        if (item.ItemType != ListItemType.Separator)
          items.Add(item);
      return items;
    }

    private static List<string> CrumbTexts(SearchBreadCrumbs part)
    {
      return CrumbItems(part).ConvertAll(item => ((Label)item.Controls[1]).Text);
    }
    #endregion

    [Fact]
    public void BreadCrumbsShowKeywordsAndOneRemovableCrumbPerFilter()
    {
      // The keywords "cars" are followed by two filters, and the scope All must survive in every
      // link.
      SearchBreadCrumbs part = BreadCrumbs("k=cars Color:\"red\" Make:\"ford\"&s=All");

      Assert.Equal("container", Table(part).Attributes["class"]);
      Assert.Equal("Search for:cars", Header(part).Text);
      Assert.Equal("header", Header(part).CssClass);
      DataList crumbs = Crumbs(part);
      Assert.Equal("facetContainer", crumbs.CssClass);
      Assert.Equal(3, crumbs.RepeatColumns);
      Assert.Equal(new[] { "Color:red", "Make:ford" }, CrumbTexts(part));

      List<DataListItem> items = CrumbItems(part);
      Assert.Equal("<SPAN class=\"facet\">", ((LiteralControl)items[0].Controls[0]).Text);
      // The first link drops Color:"red" and the space after it, leaving cars Make:"ford"; the
      // second link drops Make:"ford" but keeps the space before it, hence the trailing + before
      // &s.
      Assert.Equal("/results.aspx?k=cars+Make%3a%22ford%22&s=All", ((HyperLink)items[0].Controls[3]).NavigateUrl);
      Assert.Equal("/results.aspx?k=cars+Color%3a%22red%22+&s=All", ((HyperLink)items[1].Controls[3]).NavigateUrl);

      // The list holds item, separator, item.
      DataListItem separator = (DataListItem)crumbs.Controls[1];
      Assert.Equal(ListItemType.Separator, separator.ItemType);
      Label separatorLabel = (Label)Assert.Single(separator.Controls);
      Assert.Equal(" &gt; ", separatorLabel.Text);
      Assert.Equal("facet", separatorLabel.CssClass);
    }

    [Fact]
    public void RepeatedFilterMergesAndTextAfterTheFirstFilterIsNoKeyword()
    {
      // The name a appears twice, and the word more comes after the first filter.
      SearchBreadCrumbs part = BreadCrumbs("k=cars a:\"x\" b:\"y\" more a:\"z\"");

      Assert.Equal("Search for:cars", Header(part).Text);
      Assert.Equal(new[] { "a:x,z", "b:y" }, CrumbTexts(part));
      // Removing a drops both of its filters and the spaces after them, leaving 'cars b:"y" more
      // ', which encodes to this URL.
      Assert.Equal("/results.aspx?k=cars+b%3a%22y%22+more+", ((HyperLink)CrumbItems(part)[0].Controls[3]).NavigateUrl);
      // Rebuilt, the query writes each value of the repeated name as a filter of its own.
      Assert.Equal("k=cars+a%3a%22x%22+a%3a%22z%22+b%3a%22y%22", Utility.BuildQueryString(Utility.ExtractQuery()));
    }

    [Fact]
    public void CrumbTextIsEncodedAndItsLinkRemovesAFilterWithAnyText()
    {
      // The encoded query gives the keywords AT&T and the filter Dept with the value R&D (old).
      BreadCrumbs("k=AT%26T+Dept%3a%22R%26D+(old)%22&s=All");
      DataList list = new DataList();
      // A ListDictionary as data source binds the template to name/value entries without a web
      // part.
      list.ItemTemplate = new CrumbTemplate(ListItemType.Item, "facet");
      System.Collections.Specialized.ListDictionary filters = new System.Collections.Specialized.ListDictionary();
      filters.Add("Dept", "R&D (old)");
      list.DataSource = filters;
      list.DataBind();

      // The label HTML-encodes the value, so & becomes &amp;.
      Assert.Equal("Dept:R&amp;D (old)", ((Label)list.Items[0].Controls[1]).Text);
      // The filter is removed even though its value holds &, a space and parentheses.
      Assert.Equal("/results.aspx?k=AT%26T+&s=All", ((HyperLink)list.Items[0].Controls[3]).NavigateUrl);
    }

    [Fact]
    public void EmptyKeywordsGiveAnEmptyHeaderAndNoCrumbs()
    {
      SearchBreadCrumbs part = BreadCrumbs("k=&s=All");

      Assert.Equal("", Header(part).Text);
      Assert.Empty(CrumbItems(part));
    }

    [Fact]
    public void NonNumericStartShowsTheErrorInPlaceOfTheTable()
    {
      // Because start is not a number, the part shows a label with the parse error in place of the
      // table.
      SearchBreadCrumbs part = BreadCrumbs("k=cars&start=abc");

      Label error = Assert.IsType<Label>(Assert.Single(part.Controls));
      // The expected message comes from int.Parse, so the test does not depend on the runtime's
      // wording or language.
      Assert.Equal(Assert.Throws<FormatException>(() => int.Parse("abc")).Message, error.Text);
    }

    [Fact]
    public void FacetListShowsHeaderAndCroppedFacetsWithCounts()
    {
      DataList list = new DataList();
      list.HeaderTemplate = new HeaderTemplate(ListItemType.Header, "caption", "Refine by");
      list.ItemTemplate = new FacetTemplate(ListItemType.Item, "filter");
      list.DataSource = new List<KeyValuePair<string, int>>
      {
        new KeyValuePair<string, int>("red", 12),
        new KeyValuePair<string, int>("dark blue metallic paint", 3)
      };
      list.DataBind();

      DataListItem header = (DataListItem)list.Controls[0];
      Assert.Contains("class=\"caption\"", ((LiteralControl)header.Controls[0]).Text);
      HyperLink caption = (HyperLink)header.Controls[1];
      Assert.Equal("Refine by", caption.Text);
      Assert.Equal("caption", caption.CssClass);

      LinkButton shortLink = (LinkButton)list.Items[0].Controls[1];
      Assert.Equal("red", shortLink.Text);
      Assert.Equal("", shortLink.ToolTip);
      Assert.Equal("SelectFacet", shortLink.CommandName);
      Assert.Equal("red", shortLink.CommandArgument);
      Assert.Equal(" (12)", ((Label)list.Items[0].Controls[2]).Text);

      LinkButton longLink = (LinkButton)list.Items[1].Controls[1];
      // The 24-character text is cut to its first 20 characters plus "...", and only a cut text
      // gets the full text as its tooltip.
      Assert.Equal("dark blue metallic p...", longLink.Text);
      Assert.Equal("dark blue metallic paint", longLink.ToolTip);
      Assert.Equal("dark blue metallic paint", longLink.CommandArgument);
      Assert.Equal("filter", longLink.CssClass);
    }
  }
}
