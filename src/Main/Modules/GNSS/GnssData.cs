/*
 * Builds, and for GGA parses, NMEA 0183 sentence bodies from typed GNSS data. Each GnssData
 * subclass holds the fields of one sentence type and turns them into a comma-separated body
 * through GetNmea. Time and position fields go through GnssTime and GnssCoord. Wrap then adds the
 * leading '$', the XOR checksum and CRLF. A GnssGenConfig chosen by GetConfig sets number
 * precision, and its nmeaVer decides which optional trailing fields each sentence appends.
 * GGA.Parse goes the other way, filling time, position and fix quality from a received sentence.
 */
using System;
using System.Globalization;

namespace Main.Modules.GNSS
{
    /// <summary>
    /// Output settings shared by all sentence builders. The three format strings are .NET custom
    /// numeric formats spliced into composite format items, and nmeaVer is compared against
    /// thresholds 203, 230 and 410 to decide optional fields.
    /// </summary>
    public class GnssGenConfig
    {
        public bool MagVar = false;
        /// <summary>
        /// Only used in &gt;= comparisons. A value of 240 enables RMC's PosMode and VTG's extra
        /// trailing field but none of the 410-only fields.
        /// </summary>
        public int nmeaVer = 201;
        public string SoGFormat = "0.00";
        /// <summary>
        /// With "00.0000", a minutes value of 7.038 prints as 07.0380. Minutes therefore always
        /// take two integer digits, so the degree/minute boundary stays at a fixed position.
        /// </summary>
        public string CoordFormat = "00.0000";
        public string TimeFormat = "00.000";

        public GnssGenConfig(string coordFormat, string timeformat, string sogFormat, int nmeaVer)
        {
            CoordFormat = coordFormat;
            this.TimeFormat = timeformat;
            SoGFormat = sogFormat;
            this.nmeaVer = nmeaVer;
        }

        /// <summary>
        /// Presets are shared static instances, so changing a field on one returned by GetConfig
        /// changes it for every later caller.
        /// </summary>
        static GnssGenConfig uBlox = new GnssGenConfig("00.00000", "00.00", "0.000", 240);
        static GnssGenConfig quectel = new GnssGenConfig("00.0000", "00.000", "0.00", 201);
        static GnssGenConfig _default = new GnssGenConfig("00.0000", "00.000", "0.00", 201);

        /// <summary>
        /// Types 1 and 2 select presets. Any other value, including 0, falls back to the default,
        /// whose values are identical to preset 2.
        /// </summary>
        public static GnssGenConfig GetConfig(UInt32 type)
        {
            switch (type)
            {
                case 1: return uBlox;
                case 2: return quectel;
                default: return _default;
            }
        }
    }

    public abstract class GnssData
    {
        /// <summary>
        /// Returns the sentence body without '$', checksum or line ending; pass it to Wrap to get a
        /// complete line.
        /// </summary>
        public abstract string GetNmea(GnssGenConfig cfg);

        public abstract bool Parse(string nmea);

        public string TalkerId = "GP";

        public const string TalkerAny = "GN";
        public const string TalkerGPS = "GP";
        public const string TalkerGlonass = "GL";
        public const string TalkerGalileo = "GA";
        public const string TalkerBeiDou = "GB";

        /// <summary>
        /// XORs every character after the leading '$' and returns the result as two upper-case hex
        /// digits. For example, "$AB" gives 0x41 ^ 0x42 = 0x03, so the result is "03". A string
        /// without '$' yields null. A '*' and anything after it would be folded into the sum, so
        /// only the body may be passed in. Convert.ToByte throws OverflowException for characters
        /// above U+00FF.
        /// </summary>
        public static string CalcChecksum(string verb)
        {
            if (verb.StartsWith("$"))
            {
                int csum = 0;
                for (int i = 1; i < verb.Length; i++)
                {
                    csum ^= Convert.ToByte(verb[i]);
                }
                return csum.ToString("X2");
            }
            return null;
        }

        /// <summary>
        /// The '$' is prepended before checksumming because CalcChecksum returns null without it,
        /// and it is skipped in the sum, so the checksum covers exactly the body passed in.
        /// </summary>
        public static string Wrap(string nmea)
        {
            string str = "$" + nmea;
            return str + "*" + CalcChecksum(str) + "\r\n";
        }
    }

    /// <summary>
    /// Time of day held as whole hours and minutes plus fractional seconds, matching the hhmmss.sss
    /// layout of NMEA time fields.
    /// </summary>
    public class GnssTime
    {
        public int Hours;
        public int Minutes;
        public double Seconds;

        public GnssTime(int h, int m, double s)
        {
            Hours = h;
            Minutes = m;
            Seconds = s;
        }

        public GnssTime(int h, int m, int s) : this(h, m, (double)s) { }

        /// <summary>
        /// Milliseconds become the fraction, so 12:35:19.500 gives Seconds 19.5.
        /// </summary>
        public GnssTime(DateTime dt)
        {
            Hours = dt.Hour;
            Minutes = dt.Minute;
            Seconds = dt.Second + dt.Millisecond / 1000d;
        }
        /// <summary>
        /// Expects hhmm followed by seconds with an invariant-culture decimal point. For example,
        /// "123519.50" gives 12, 35 and 19.5. Shorter or non-numeric input throws from Substring or
        /// Parse.
        /// </summary>
        public GnssTime(string str)
        {
            Hours = int.Parse(str.Substring(0, 2));
            Minutes = int.Parse(str.Substring(2, 2));
            Seconds = double.Parse(str.Substring(4), CultureInfo.InvariantCulture);
        }

        public string ToNmea(GnssGenConfig cfg)
        {
            // TimeFormat is spliced into the format item, so with "00.000" the time 12:35:19.5
            // prints as 123519.500. Hours and minutes are always two digits.
            return string.Format(CultureInfo.InvariantCulture, "{0:D2}{1:D2}{2:"+cfg.TimeFormat+"}", Hours, Minutes, Seconds);
        }
        /// <summary>
        /// Seconds are compared with exact double equality, so values that differ only by rounding
        /// count as different times.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is GnssTime)
            {
                GnssTime gt = (GnssTime)obj;
                if (Hours != gt.Hours)
                    return false;
                if (Minutes != gt.Minutes)
                    return false;
                if (Seconds != gt.Seconds)
                    return false;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// One latitude or longitude in NMEA degrees-and-decimal-minutes form. Lon selects the 3-digit
    /// degree width used for longitude instead of the 2-digit width used for latitude.
    /// </summary>
    public class GnssCoord
    {
        public int Degree;
        public double Minutes;
        public char Dir;
        public bool Lon;

        internal GnssCoord(bool lon, GPS.CoordinateBox.DecimalMinutesData val)
        {
            Lon = lon;
            Degree = val.Degree;
            // DecMin counts ten-thousandths of a minute, so Min 7 and DecMin 380 give 7.038.
            Minutes = val.Min + val.DecMin / 10000d;
            Dir = val.GetQuad(!lon);
        }
        /// <summary>
        /// The degree digits are split off by position. Longitude "12311.12" gives degree 123 and
        /// minutes 11.12; latitude "4807.038" gives 48 and 7.038.
        /// </summary>
        public GnssCoord(bool lon, string val, string dir)
        {
            Lon = lon;
            string deg, min;
            if (lon)
            {
                deg = val.Substring(0, 3);
                min = val.Substring(3);
            } else
            {
                deg = val.Substring(0, 2);
                min = val.Substring(2);
            }

            // TryParse leaves Degree at 0 on bad digits, while the minutes parse below throws
            // instead. An empty dir throws at dir[0].
            int.TryParse(deg, out Degree);
            Minutes = double.Parse(min, CultureInfo.InvariantCulture);
            Dir = dir[0];
        }

        /// <summary>
        /// Emits the value followed by its direction field. For example, latitude 48° 7.038' N with
        /// "00.0000" gives 4807.0380,N.
        /// </summary>
        public string ToNmea(GnssGenConfig cfg)
        {
            if (Lon)
                return string.Format(CultureInfo.InvariantCulture, "{0:D3}{1:" + cfg.CoordFormat + "},{2}", Degree, Minutes, Dir);
            else
                return string.Format(CultureInfo.InvariantCulture, "{0:D2}{1:" + cfg.CoordFormat + "},{2}", Degree, Minutes, Dir);
        }
    }

    public class GGA : GnssData
    {
        public const int GGA_MAX_SATS = 12;

        public GnssTime Time;
        public GnssCoord Lat;
        public GnssCoord Lon;
        public int Quality;
        public int NumSv;
        public double HDOP;
        public double Alt;
        public string AltUnit;
        public double Sep;
        public string SepUnit;
        public double DiffAge = 0;
        public double DiffStation = 0;

        public override string GetNmea(GnssGenConfig cfg)
        {
            // HDOP and Sep use the N format, which under invariant culture gives two decimals plus
            // a thousands separator at 1000 or more. Alt is fixed at two decimals. Each coordinate
            // adds its own direction field.
            string str = string.Format(CultureInfo.InvariantCulture, "GGA,{0},{1},{2},{3:D1},{4:D2},{5:N},{6:F2},{7},{8:N},{9}",
                Time.ToNmea(cfg),
                Lat.ToNmea(cfg), Lon.ToNmea(cfg),
                Quality, NumSv, HDOP,
                Alt, AltUnit,
                Sep, SepUnit);
            // A DiffAge of exactly zero leaves both the age and station fields empty.
            if (DiffAge == 0)
                str += ",,";
            else
                str += string.Format(CultureInfo.InvariantCulture, ",{0},{1}", DiffAge, DiffStation);

            return str;
        }

        /// <summary>
        /// Reads only time, position and fix quality from the comma-split sentence; field 0 is the
        /// address field, and all other members keep their previous values.
        /// </summary>
        public override bool Parse(string nmea)
        {
            string[] sp = nmea.Split(',');
            // Fewer than 15 fields is rejected before anything is assigned. Other malformed values
            // throw from the parsers instead of returning false.
            if (sp.Length < 15)
                return false;

            Time = new GnssTime(sp[1]);
            Lat = new GnssCoord(false, sp[2], sp[3]);
            Lon = new GnssCoord(true, sp[4], sp[5]);
            // Byte.Parse limits quality to 0-255 and throws on an empty field.
            Quality = Byte.Parse(sp[6]);
            return true;
        }
    }

    public class RMC : GnssData
    {
        public GnssTime Time;
        public string Status;
        public GnssCoord Lat;
        public GnssCoord Lon;
        public double Speed;
        public double CoG;
        public DateTime Date;
        public double Mv;
        public string mvEW;
        public string PosMode;
        public string NavStatus;

        public override string GetNmea(GnssGenConfig cfg)
        {
            // The date is preformatted as ddMMyy, and magnetic variation and its direction are
            // written as they are. PosMode is appended from nmeaVer 203 and NavStatus from 410, so
            // a config at 240 gets PosMode only.
            string str = string.Format(CultureInfo.InvariantCulture, "RMC,{0},{1},{2},{3},{4:"+cfg.SoGFormat+"},{5:F2},{6:D6},{7},{8}",
                Time.ToNmea(cfg),
                Status,
                Lat.ToNmea(cfg), Lon.ToNmea(cfg),
                Speed, CoG,
                Date.ToString("ddMMyy"),
                Mv, mvEW);
            if (cfg.nmeaVer >= 203)
                str += string.Format(",{0}", PosMode);
            if (cfg.nmeaVer >= 410)
                str += string.Format(",{0}", NavStatus);

            return str;
        }

        public override bool Parse(string nmea)
        {
            return false;
        }
    }

    public class GSA : GnssData
    {
        public const int GSA_MAX_SATS = 12;

        public string OpMode;
        public int navMode;
        public int[] SvId = new int[GSA_MAX_SATS];
        public double PDoP;
        public double HDoP;
        public double VDoP;

        public int SystemId;

        public override string GetNmea(GnssGenConfig cfg)
        {
            string str = string.Format(CultureInfo.InvariantCulture, "GSA,{0},{1}", OpMode, navMode);
            // Always writes 12 satellite slots. A zero ID produces an empty slot wherever it sits
            // in the array.
            for (int i = 0; i < GSA_MAX_SATS; i++)
            {
                if (SvId[i] != 0)
                    str += string.Format(",{0}", SvId[i]);
                else
                    str += ",";
            }
            str += string.Format(CultureInfo.InvariantCulture, ",{0:F2},{1:F2},{2:F2}", PDoP, HDoP, VDoP);
            // SystemId is appended as two hex digits only for nmeaVer 410 or above.
            if (cfg.nmeaVer >= 410)
                str += string.Format(",{0:X2}", SystemId);

            return str;
        }

        public override bool Parse(string nmea)
        {
            return false;
        }
    }
    /// <summary>
    /// Writes exactly four satellite slots per sentence. The three header counts are written as
    /// given and are not checked against Sats.
    /// </summary>
    public class GSV : GnssData
    {
        public int NumMsg;
        public int MsgNum;
        public int NumSv;
        public SatData[] Sats = new SatData[4];

        public int SignalId;

        public override string GetNmea(GnssGenConfig cfg)
        {
            string str = string.Format(CultureInfo.InvariantCulture, "GSV,{0},{1},{2}", NumMsg, MsgNum, NumSv);
            for (int i = 0; i < 4; i++)
            {
                // A zero SvId writes four empty fields. For a set ID, the CNO field is left empty
                // unless Tracked is set.
                if (Sats[i].SvId != 0)
                    str += string.Format(",{0},{1},{2},{3}",
                        Sats[i].SvId, Sats[i].Elevation, Sats[i].Az, Sats[i].Tracked ? Sats[i].CNO.ToString() : "");
                else
                    str += ",,,,";
            }

            // SignalId, as two hex digits, is appended only from nmeaVer 410.
            if (cfg.nmeaVer >= 410)
                str += string.Format(",{0:X2}", SignalId);

            return str;
        }

        public override bool Parse(string nmea)
        {
            return false;
        }
    }

    public class VTG : GnssData
    {
        public string CoGTUnit = "T";
        public string CoGMUnit = "M";
        public string SoGNUnit = "N";
        public string SoGkUnit = "K";

        public double CoGT;
        public double CoGM;
        public double SoGN;
        public double SoGk;
        public string PosMode;

        public override string GetNmea(GnssGenConfig cfg)
        {
            string str = string.Format(CultureInfo.InvariantCulture, "VTG,{0:F2},{1}", CoGT, CoGTUnit);
            // Below nmeaVer 410 the magnetic course value is left empty, while its unit letter is
            // still written.
            if (cfg.nmeaVer >= 410)
                str += string.Format(CultureInfo.InvariantCulture, ",{0:F2},{1}", CoGM, CoGMUnit);
            else
                str += string.Format(",{0},{1}", "", CoGMUnit);

            str += string.Format(CultureInfo.InvariantCulture, ",{0:F2},{1},{2:F2},{3}", SoGN, SoGNUnit, SoGk, SoGkUnit);
            // From nmeaVer 230 an extra empty field is appended at the end; PosMode is not written
            // by this method.
            if(cfg.nmeaVer >= 230)
                str += ",";

            return str;
        }

        public override bool Parse(string nmea)
        {
            return false;
        }
    }
}
