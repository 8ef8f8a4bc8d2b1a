using System;
using System.Device.Location;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls.Maps;
using Microsoft.Phone.Controls.Maps.Core;

namespace Telralix.Phone.Controls.Maps
{
    /// <summary>
    /// A Map control which is centered on a specific location and specialized for showing only one pin, on that location.
    /// </summary>
    [TemplatePart(Name = "Map", Type = typeof(Microsoft.Phone.Controls.Maps.Map))]
    public class PinnedMap : ContentControl
    {
        /// <summary>
        /// Zoom, LocationToPin and PinLabel changes rebuild the pin. ApplicationId has no change
        /// callback, so it is read only when the template is applied.
        /// </summary>
        public static DependencyProperty ZoomProperty = DependencyProperty.Register("Zoom", typeof(double), typeof(PinnedMap), new PropertyMetadata(12.0, OnMapViewChanged));
        public static DependencyProperty LocationToPinProperty = DependencyProperty.Register("LocationToPin", typeof(GeoCoordinate), typeof(PinnedMap), new PropertyMetadata(null, OnMapViewChanged));
        public static DependencyProperty ApplicationIdProperty = DependencyProperty.Register("ApplicationId", typeof(string), typeof(PinnedMap), null);
        public static DependencyProperty PinLabelProperty = DependencyProperty.Register("PinLabel", typeof(string), typeof(PinnedMap), new PropertyMetadata(null, OnMapViewChanged));

        public PinnedMap()
        {
            DefaultStyleKey = typeof(PinnedMap);
        }
        
        /// <summary>
        /// Gets or sets the initial value for the Zoom Level of the Map.
        /// Default is 12.
        /// </summary>
        public double Zoom
        {
            get { return (double) GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets the center of the map and the location for the Pin that will be placed on the map.
        /// </summary>
        public GeoCoordinate LocationToPin
        {
            get { return GetValue(LocationToPinProperty) as GeoCoordinate;}
            set { SetValue(LocationToPinProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets the String identifier of the Bing Maps application.
        /// </summary>
        public string ApplicationId
        {
            get { return GetValue(ApplicationIdProperty) as string; }
            set { SetValue(ApplicationIdProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets the text value of the label for the pin, used as the Content of the pin.
        /// </summary>
        public string PinLabel
        {
            get { return GetValue(PinLabelProperty) as string; }
            set { SetValue(PinLabelProperty, value); }
        }
        
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var map = GetTemplateChild("Map") as MapBase;
            if (map != null)
            {
                // Credentials are taken from ApplicationId once, here. Changing ApplicationId
                // afterwards does not reach this map.
                map.CredentialsProvider = new ApplicationIdCredentialsProvider(ApplicationId);
            }
            SetMapView(map);
        }

        private static void OnMapViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pinnedMap = (PinnedMap)d;
            // Before the template is applied GetTemplateChild returns null, and SetMapView then
            // does nothing.
            pinnedMap.SetMapView(pinnedMap.GetTemplateChild("Map") as MapBase);
        }

        private void SetMapView(MapBase map)
        {
            // Without a location nothing changes, and the map keeps any pin it already shows.
            if (map == null || LocationToPin == null) return;
            
            // Clearing first keeps exactly one pin, since each change adds a new one.
            map.Children.Clear();
            var pushpin = new Pushpin
            {
                Location = LocationToPin,
                Content = PinLabel
            };
            map.Children.Add(pushpin);
            // Re-centers on the pin at the current Zoom, so changing the label also resets the
            // view.
            map.SetView(pushpin.Location, Zoom);
        }
    }
}
