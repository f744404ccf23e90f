using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.SharePoint.Portal.ExtendedSearch.WebControls;

namespace Example
{
  /// <summary>
  /// Plays the host's part for one GET request of results.aspx: usage
  /// Example.exe '&lt;query string&gt;' [value=count ...]. The page is written to standard output.
  /// </summary>
  public class Program:MarshalByRefObject
  {
    public static void Main(string[] args)
    {
      // The application is rooted at example/, whose bin/ holds this program and the library.
      string root = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Program).Assembly.Location));
      Program host = (Program)ApplicationHost.CreateApplicationHost(typeof(Program),"/",root);
      host.ProcessRequest(args);
    }

    public void ProcessRequest(string[] args)
    {
      List<KeyValuePair<string, int>> facets = new List<KeyValuePair<string, int>>();
      for (int i = 1; i < args.Length; i++)
      {
        int eq = args[i].LastIndexOf('=');
        facets.Add(new KeyValuePair<string, int>(args[i].Substring(0,eq),Int32.Parse(args[i].Substring(eq + 1))));
      }
      HttpContext context = new HttpContext(new SimpleWorkerRequest("results.aspx",args.Length > 0 ? args[0] : "",Console.Out));
      HttpContext.Current = context;
      new ResultsPage(facets).ProcessRequest(context);
      context.Response.Flush();
    }
  }

  /// <summary>
  /// A search results page with the breadcrumbs web part and, when facets are given, a facet list.
  /// </summary>
  public class ResultsPage:Page
  {
    private List<KeyValuePair<string, int>> _facets;
    private SearchBreadCrumbs _crumbs;
    private HtmlForm _form;

    public ResultsPage(List<KeyValuePair<string, int>> facets)
    {
      _facets = facets;
    }

    protected override void CreateChildControls()
    {
      // The web part's properties as the tool pane sets them.
      _crumbs = new SearchBreadCrumbs();
      _crumbs.Separator = " &gt; ";
      _crumbs.ContainerCss = "crumbs";
      _crumbs.HeaderCss = "keywords";
      _crumbs.FacetContainerCss = "crumbList";
      _crumbs.FacetCss = "crumb";
      _crumbs.RepeatColumns = 5;
      Controls.Add(_crumbs);

      _form = new HtmlForm();
      Controls.Add(_form);
      if (_facets.Count > 0)
      {
        DataList list = new DataList();
        list.HeaderTemplate = new HeaderTemplate(ListItemType.Header,"facetHeader","Refine by");
        list.ItemTemplate = new FacetTemplate(ListItemType.Item,"facet");
        list.DataSource = _facets;
        list.DataBind();
        _form.Controls.Add(list);
      }
    }

    protected override void Render(HtmlTextWriter writer)
    {
      // Mono's WebPart cannot render its own frame (its Direction getter throws
      // NotImplementedException), so the page renders the web part's child controls.
      foreach (Control child in _crumbs.Controls)
        child.RenderControl(writer);
      _form.RenderControl(writer);
    }
  }
}
