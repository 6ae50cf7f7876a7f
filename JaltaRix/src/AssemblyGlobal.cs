 
namespace JaltaRix
{
    public static class AssemblyGlobal
    {
        public const string Company = "UXDivers";
        public const string ProductLine = "Grial UIKit";
        public const string Year = "2017";
        public const string Copyright = "UXDivers - " + Year;
        public const string Configuration = "Release";
    }
}
