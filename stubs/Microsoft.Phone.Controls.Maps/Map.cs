// Stand-in for Bing Maps for Windows Phone (Microsoft.Phone.Controls.Maps), a renderer and a sign-in service,
// not rebuilt: the map keeps its children, its view and its credentials, and draws nothing.
using System.Collections.Generic;
using System.Device.Location;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls.Maps.Core;

namespace Microsoft.Phone.Controls.Maps.Core
{
    public abstract class MapBase : Control
    {
        private readonly List<FrameworkElement> _children = new List<FrameworkElement>();

        public IList<FrameworkElement> Children
        {
            get { return _children; }
        }

        public GeoCoordinate Center { get; private set; }

        public double ZoomLevel { get; private set; }

        public ApplicationIdCredentialsProvider CredentialsProvider { get; set; }

        public void SetView(GeoCoordinate center, double zoomLevel)
        {
            Center = center;
            ZoomLevel = zoomLevel;
        }
    }
}

namespace Microsoft.Phone.Controls.Maps
{
    public class Map : MapBase
    {
    }

    public class Pushpin : ContentControl
    {
        public GeoCoordinate Location { get; set; }
    }

    public class ApplicationIdCredentialsProvider
    {
        public ApplicationIdCredentialsProvider(string applicationId)
        {
            ApplicationId = applicationId;
        }

        public string ApplicationId { get; private set; }
    }
}
