/*
 * Gives typed, lazily initialised access to the assembly's embedded resources, with one bitmap
 * property and an optional culture override used for every lookup.
 */
namespace CANMaster.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;

    [CompilerGenerated, DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        /// <summary>
        /// Null until set; passing null to ResourceManager lookups makes them use the current UI
        /// culture.
        /// </summary>
        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static Bitmap lorsavo_logo_small
        {
            get
            {
                // The cast yields null when the resource is absent, since GetObject returns null
                // for an unknown name.
                object obj2 = ResourceManager.GetObject("lorsavo_logo_small", resourceCulture);
                return (Bitmap) obj2;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                // Built on first access from the resource base name and this assembly, then reused
                // by every later lookup.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("CANMaster.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }
    }
}
