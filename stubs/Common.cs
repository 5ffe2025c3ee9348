// Stand-ins for two small parts of the maker's libraries: the GIS manager's point type and the
// lookup of the installation folder (read from the LANNOLOR_INSTALLATION_ROOT setting).
using System;

namespace LANNOLOR.Solutions.GISManager.Common
{
    public class Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}

namespace LANNOLOR.DHIfl
{
    public static class LANNOLORConfigFiles
    {
        /// <summary>The folder named by the environment variable LANNOLOR_INSTALLATION_ROOT, else the program's own folder.</summary>
        public static string GetInstallationRoot()
        {
            string root = Environment.GetEnvironmentVariable("LANNOLOR_INSTALLATION_ROOT");
            return string.IsNullOrEmpty(root) ? AppDomain.CurrentDomain.BaseDirectory : root;
        }
    }
}
