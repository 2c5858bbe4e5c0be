// Stand-in for the host application's coordinate helper (GisCore.Utils.CoordinateConverter):
// S-JTSK (Krovak East North, EPSG 5514) to WGS-84, accurate to a few metres.
using System;

namespace GisCore.Utils
{
    public static class CoordinateConverter
    {
        /// <summary>
        /// Takes {X, Y} in S-JTSK / Krovak East North (both negative) and returns {longitude,
        /// latitude} in WGS-84 degrees: Krovak inverse to Bessel 1841, then a seven-parameter
        /// datum shift to WGS-84.
        /// </summary>
        public static double[] JtskToWGSConvert(double[] eastNorth)
        {
            double latitude, longitude;
            KrovakToBessel(-eastNorth[1], -eastNorth[0], out latitude, out longitude);
            BesselToWgs(ref latitude, ref longitude);
            return new[] { longitude * 180 / Math.PI, latitude * 180 / Math.PI };
        }

        /// <param name="x">Southing of the Krovak projection, in metres.</param>
        /// <param name="y">Westing of the Krovak projection, in metres.</param>
        private static void KrovakToBessel(double x, double y, out double latitude, out double longitude)
        {
            const double e = 0.081696831215303;
            const double n = 0.97992470462083;
            const double rho0 = 12310230.12797036;
            const double sinUq = 0.863499969506341, cosUq = 0.504348889819882;
            const double sinVq = 0.420215144586493, cosVq = 0.907424504992097;
            const double alpha = 1.000597498371542;
            const double k = 1.003419163966575;

            var rho = Math.Sqrt(x * x + y * y);
            var epsilon = 2 * Math.Atan(y / (rho + x));
            var d = epsilon / n;
            var s = 2 * Math.Atan(Math.Exp(Math.Log(rho0 / rho) / n)) - Math.PI / 2;
            var sinU = sinUq * Math.Sin(s) - cosUq * Math.Cos(s) * Math.Cos(d);
            var cosU = Math.Sqrt(1 - sinU * sinU);
            var sinDv = Math.Sin(d) * Math.Cos(s) / cosU;
            var cosDv = Math.Sqrt(1 - sinDv * sinDv);
            var sinV = sinVq * cosDv - cosVq * sinDv;
            var cosV = cosVq * cosDv + sinVq * sinDv;
            longitude = 2 * Math.Atan(sinV / (1 + cosV)) / alpha;

            var t = Math.Exp(2 / alpha * Math.Log((1 + sinU) / cosU / k));
            var sinB = (t - 1) / (t + 1);
            double previous;
            do
            {
                previous = sinB;
                var p = t * Math.Exp(e * Math.Log((1 + e * previous) / (1 - e * previous)));
                sinB = (p - 1) / (p + 1);
            } while (Math.Abs(sinB - previous) > 1e-15);
            latitude = Math.Asin(sinB);
        }

        private static void BesselToWgs(ref double latitude, ref double longitude)
        {
            // Bessel 1841 to geocentric coordinates.
            var a = 6377397.15508;
            var e2 = 1 - Math.Pow(1 - 1 / 299.152812853, 2);
            var nu = a / Math.Sqrt(1 - e2 * Math.Pow(Math.Sin(latitude), 2));
            var x = nu * Math.Cos(latitude) * Math.Cos(longitude);
            var y = nu * Math.Cos(latitude) * Math.Sin(longitude);
            var z = (1 - e2) * nu * Math.Sin(latitude);

            // S-JTSK to WGS-84 seven-parameter shift.
            const double arcSecond = Math.PI / 180 / 3600;
            double wx = -4.99821 * arcSecond, wy = -1.58676 * arcSecond, wz = -5.2611 * arcSecond, m = 3.543e-6;
            var x2 = 570.69 + (1 + m) * (x + wz * y - wy * z);
            var y2 = 85.69 + (1 + m) * (-wz * x + y + wx * z);
            var z2 = 462.84 + (1 + m) * (wy * x - wx * y + z);

            // Geocentric to WGS-84 geodetic (Bowring).
            a = 6378137.0;
            var f = 1 / 298.257223563;
            e2 = 1 - (1 - f) * (1 - f);
            var aOverB = 1 / (1 - f);
            var p2 = Math.Sqrt(x2 * x2 + y2 * y2);
            var theta = Math.Atan(z2 * aOverB / p2);
            var sinTheta = Math.Sin(theta);
            var cosTheta = Math.Cos(theta);
            latitude = Math.Atan((z2 + e2 * aOverB * a * Math.Pow(sinTheta, 3)) / (p2 - e2 * a * Math.Pow(cosTheta, 3)));
            longitude = 2 * Math.Atan(y2 / (p2 + x2));
        }
    }
}
