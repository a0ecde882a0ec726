// Stands in for the Windows Installer API wrapper (msi.dll). The installed products and features come from an XML file
// (PELMEDEX_MSI_DATA, else msi-products.xml beside this assembly); reinstalls are appended to msi-reinstall.log beside it.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace WindowsInstaller
{
    /// <summary>
    /// Unlike msi.dll, which reads and changes the machine's installed products, each call here
    /// reloads the XML data file and installs nothing.
    /// </summary>
    public static class MsiInterop
    {
        static MsiInstallUILevel uiLevel = MsiInstallUILevel.NoChange;

        public static string DataFile => Environment.GetEnvironmentVariable("PELMEDEX_MSI_DATA")
            ?? Path.Combine(Path.GetDirectoryName(typeof(MsiInterop).Assembly.Location), "msi-products.xml");

        static XElement[] Products() => XDocument.Load(DataFile).Root.Elements("Product").ToArray();

        static XElement Product(string code) =>
            Products().FirstOrDefault(p => string.Equals((string)p.Attribute("Code"), code, StringComparison.OrdinalIgnoreCase));

        // Like msi.dll, writes the text and a terminating NUL into the caller's buffer (the string's own storage).
        static unsafe void Write(string buffer, string text)
        {
            if (buffer == null) return;
            fixed (char* p = buffer)
            {
                int n = Math.Min(text.Length, buffer.Length - 1);
                for (int i = 0; i < n; i++) p[i] = text[i];
                if (n >= 0) p[n] = '\0';
            }
        }

        public static MsiError MsiEnumProducts(uint iProductIndex, string lpProductBuf)
        {
            XElement[] all = Products();
            if (iProductIndex >= all.Length) return MsiError.NoMoreItems;
            Write(lpProductBuf, (string)all[iProductIndex].Attribute("Code"));
            return MsiError.Success;
        }

        public static MsiError MsiEnumFeatures(string szProduct, uint iFeatureIndex, string lpFeatureBuf, string lpParentBuf)
        {
            XElement product = Product(szProduct);
            if (product == null) return MsiError.UnknownProduct;
            XElement[] features = product.Elements("Feature").ToArray();
            if (iFeatureIndex >= features.Length) return MsiError.NoMoreItems;
            Write(lpFeatureBuf, (string)features[iFeatureIndex].Attribute("Name"));
            Write(lpParentBuf, (string)features[iFeatureIndex].Attribute("Parent") ?? "");
            return MsiError.Success;
        }

        public static MsiInstallState MsiQueryFeatureState(string szProduct, string szFeature)
        {
            XElement feature = Product(szProduct)?.Elements("Feature").FirstOrDefault(f => (string)f.Attribute("Name") == szFeature);
            return feature == null ? MsiInstallState.Unknown : (MsiInstallState)Enum.Parse(typeof(MsiInstallState), (string)feature.Attribute("State"));
        }

        /// <summary>
        /// phWnd is ignored and left unchanged; msi.dll also makes that window the owner of its
        /// user interface and returns the previous owner through it.
        /// </summary>
        public static MsiInstallUILevel MsiSetInternalUI(MsiInstallUILevel dwUILevel, ref IntPtr phWnd)
        {
            MsiInstallUILevel old = uiLevel;
            uiLevel = dwUILevel;
            return old;
        }

        // A reinstall fails with UnknownProduct for a product not in the file, with InstallFailure when REINSTALL names a
        // feature the product lacks, else returns the product's ReinstallResult (0 when absent).
        public static MsiError MsiConfigureProductEx(string szProduct, MsiInstallLevel iInstallLevel, MsiInstallState eInstallState, string szCommandLine)
        {
            // iInstallLevel and eInstallState are ignored and nothing is reinstalled, unlike
            // msi.dll.
            XElement product = Product(szProduct);
            MsiError result = MsiError.UnknownProduct;
            if (product != null)
            {
                string reinstall = szCommandLine.Split(' ').Where(a => a.StartsWith("REINSTALL=")).Select(a => a.Substring(10)).FirstOrDefault();
                bool known = reinstall == null || reinstall == "ALL" || reinstall.Split(',').All(f => product.Elements("Feature").Any(e => (string)e.Attribute("Name") == f));
                result = known ? (MsiError)(uint)((int?)product.Attribute("ReinstallResult") ?? 0) : MsiError.InstallFailure;
            }
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(DataFile)), "msi-reinstall.log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | " + szProduct + " | UI " + (int)uiLevel + " | " + szCommandLine + " | " + (uint)result + " " + result + Environment.NewLine);
            return result;
        }
    }
}
