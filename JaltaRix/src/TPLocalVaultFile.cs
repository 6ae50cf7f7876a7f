using System;
using System.IO;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// A local vault file path together with its media type.
    /// </summary>
    public class TPLocalVaultFile
    {
        public string Path { get; set; }
        public TPMediaFileType Type { get; set; }
    }
}
