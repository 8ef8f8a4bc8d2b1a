/*
 * Checks that a PinnedMap builds a Map as its first visual child, places one pushpin at the
 * location with the label as content, centres and zooms the map there, passes the application id
 * to its credentials, and updates that same map when its properties change later.
 */
using System.Device.Location;
using System.Windows.Media;
using Microsoft.Phone.Controls.Maps;
using Telralix.Phone.Controls.Maps;
using Xunit;

namespace Tests
{
    public class PinnedMapTests
    {
        [Fact]
        public void AppliedTemplateShowsOnePinCentredThereAtTheZoomWithTheCredentials()
        {
            var location = new GeoCoordinate(38.7223, -9.1393);
            var pinnedMap = new PinnedMap { LocationToPin = location, PinLabel = "Office", Zoom = 15, ApplicationId = "bing-key" };

            Assert.True(pinnedMap.ApplyTemplate());
            var map = (Map)VisualTreeHelper.GetChild(pinnedMap, 0);
            // Applying the template a second time must still leave a single pushpin rather than
            // adding another.
            pinnedMap.OnApplyTemplate();

            var pushpin = (Pushpin)Assert.Single(map.Children);
            // Assert.Same requires the very coordinate instance that was given, not an equal copy.
            Assert.Same(location, pushpin.Location);
            Assert.Equal("Office", pushpin.Content);
            Assert.Same(location, map.Center);
            Assert.Equal(15, map.ZoomLevel);
            Assert.Equal("bing-key", map.CredentialsProvider.ApplicationId);

            var moved = new GeoCoordinate(41.1579, -8.6291);
            pinnedMap.LocationToPin = moved;
            pinnedMap.PinLabel = "Branch";
            pinnedMap.Zoom = 10;
            pushpin = (Pushpin)Assert.Single(map.Children);
            Assert.Same(moved, pushpin.Location);
            Assert.Equal("Branch", pushpin.Content);
            Assert.Same(moved, map.Center);
            Assert.Equal(10, map.ZoomLevel);
        }

        [Fact]
        public void ZoomDefaultsTo12AndWithoutALocationTheMapIsLeftAsItWas()
        {
            var pinnedMap = new PinnedMap { LocationToPin = new GeoCoordinate(0, 0) };
            pinnedMap.ApplyTemplate();
            Assert.Equal(12, ((Map)VisualTreeHelper.GetChild(pinnedMap, 0)).ZoomLevel);

            var unpinned = new PinnedMap();
            unpinned.ApplyTemplate();
            var map = (Map)VisualTreeHelper.GetChild(unpinned, 0);
            // Without LocationToPin no pushpin is added and the centre stays unset.
            Assert.Empty(map.Children);
            Assert.Null(map.Center);
        }
    }
}
