/*
 * Converts between the request's query string and a SearchQuery. ExtractQuery reads keywords,
 * filters, scope, view and start from the k, s, v and start parameters. BuildQueryString writes
 * the same parameters back, with the filters appended to the keywords as name:"value" pairs.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Collections;
using System.Collections.Specialized;

namespace Microsoft.SharePoint.Portal.ExtendedSearch.WebControls
{
  internal class Utility 
  {
	  #region public methods
    public static SearchQuery ExtractQuery()
    {
      SearchQuery query = new SearchQuery();
      query.Properties = new NameValueCollection();

      if (HttpContext.Current.Request.QueryString == null)
        return query;
        
      //break up a search string (possibly in a complex format)
      string k = HttpContext.Current.Request.QueryString["k"];

      if (!string.IsNullOrEmpty(k))
      {
        int index = -1;

        //we need to extract all facets
        //the first index of the facetname:"facetvalue" pair is the begining of the keywords
        string reg = @"(?<propName>(\w+)):""(?<propValue>([\w ]+))""";
        Regex regex = new Regex(reg,RegexOptions.IgnoreCase);
        try
        {
        MatchCollection matches = regex.Matches(k);

          if (matches.Count > 0)
          {
            index = matches[0].Index;

            foreach (Match match in matches)
            {
              string propName = match.Groups["propName"].Value;
              string propValue = match.Groups["propValue"].Value;                              
              query.Properties.Add(propName,propValue);
            }
            // Example: for k = sales region:"west", the first match starts at index 6, so
            // Substring(0, 5) gives "sales". A query that starts with a filter gets empty
            // keywords.
            query.Keywords = (index > 0) ? k.Substring(0,index - 1).Trim() : string.Empty;
          }
          else
            query.Keywords = k.Trim();
        }
        catch{}
      }

      //get new scope:
      query.Scope = HttpContext.Current.Request.QueryString ["s"];
      query.View = HttpContext.Current.Request.QueryString["v"];

      string start = HttpContext.Current.Request.QueryString["start"];
      // An absent start becomes -1, which BuildQueryString leaves out because it writes start only
      // when it is above 0.
      query.Start = string.IsNullOrEmpty(start) ? -1 : Int32.Parse(start) ;

      return query;
    }

    public static string BuildQueryString(SearchQuery query)
    {
      string qs = string.Empty;
      ArrayList qss = new ArrayList();

      // A null or empty scope or view is left out, so an unset value never appears as an empty
      // parameter.
      if (!string.IsNullOrEmpty(query.Scope))
        qss.Add("s=" + HttpUtility.UrlEncode(query.Scope)) ;
      
      if (!string.IsNullOrEmpty(query.View))
        qss.Add("v=" + HttpUtility.UrlEncode(query.View));

      if(query.Start > 0)
        qss.Add("start=" + HttpUtility.UrlEncode(query.Start.ToString()));

      ArrayList searchQuery = new ArrayList();
      if(!string.IsNullOrEmpty(query.Keywords))
        searchQuery.Add(query.Keywords);

      // A repeated name gives one filter per value, as it was read, so the query parses the same.
      foreach(string prop in query.Properties)
        foreach(string value in query.Properties.GetValues(prop))
          searchQuery.Add(string.Format("{0}:\"{1}\"", prop, value));
      
      //create query:
      if(searchQuery.Count > 0)
      {
        // Example: keywords sales, filter region=west and scope All give
        // s=All&k=sales+region%3a%22west%22.
        string q = string.Join(" ",(string[])searchQuery.ToArray(typeof(string)));
        qss.Add("k=" + HttpUtility.UrlEncode(q));
      }

      if (qss.Count > 0)
        qs = string.Join("&", (string[])qss.ToArray(typeof(string)));

      return qs;
    } 
    #endregion
  }
}
