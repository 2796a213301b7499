using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace WALLACEI.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager Manager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager(StringTable.Get(20271), typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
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

        public static Bitmap Image1
        {
            get
            {
                return (Bitmap)Manager.GetObject(StringTable.Get(20233), resourceCulture);
            }
        }

        public static Bitmap Image2
        {
            get
            {
                return (Bitmap)Manager.GetObject(StringTable.Get(20248), resourceCulture);
            }
        }

        public static Bitmap Image3
        {
            get
            {
                return (Bitmap)Manager.GetObject(StringTable.Get(20247), resourceCulture);
            }
        }

        public static Bitmap Image4
        {
            get
            {
                return (Bitmap)Manager.GetObject(StringTable.Get(20325), resourceCulture);
            }
        }

        public static Bitmap Image5
        {
            get
            {
                return (Bitmap)Manager.GetObject(StringTable.Get(20296), resourceCulture);
            }
        }

        public static Bitmap Image6
        {
            get
            {
                return (Bitmap)Manager.GetObject(StringTable.Get(20295), resourceCulture);
            }
        }

        public static Bitmap Image7
        {
            get
            {
                return (Bitmap)Manager.GetObject(StringTable.Get(20306), resourceCulture);
            }
        }

        public static Bitmap Image8
        {
            get
            {
                return (Bitmap)Manager.GetObject(StringTable.Get(20397), resourceCulture);
            }
        }

        public static Bitmap Image9
        {
            get
            {
                return (Bitmap)Manager.GetObject(StringTable.Get(20403), resourceCulture);
            }
        }
    }
}
