// Stand-in for SharePoint, the host program that loads this web part and that no registry serves.
// It holds only what the web part names of SharePoint's server assembly, so that the project builds
// and runs here; a SharePoint build references the real assembly instead.
using System;

namespace Microsoft.SharePoint.WebPartPages
{
  /// <summary>
  /// The display name that the tool pane shows for a web part property.
  /// </summary>
  public class FriendlyNameAttribute:Attribute
  {
    #region constructor
    public FriendlyNameAttribute(string displayName)
    {
    }
    #endregion
  }
}

namespace Microsoft.SharePoint.WebControls
{
  // Placeholder so that the web part's using line resolves.
  internal class Placeholder
  {
  }
}
