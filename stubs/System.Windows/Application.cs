// Stand-in for Silverlight's System.Windows.Application (the phone platform): the app and its resources.
using System.Collections.Generic;

namespace System.Windows
{
    public class Application
    {
        private readonly ResourceDictionary _resources = new ResourceDictionary();

        public ResourceDictionary Resources
        {
            get { return _resources; }
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
        public bool Contains(object key)
        {
            return ContainsKey(key);
        }
    }
}
