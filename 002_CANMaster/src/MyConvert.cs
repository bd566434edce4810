/*
 * String and hex helpers. Parsing accepts "0x" hex or decimal, and ToInt also takes "-0x" as
 * negated hex. ToHex writes uppercase digits with no padding, so ToHex(-26) gives "-0x1A".
 */
using System;

namespace CANMaster {
	class MyConvert {
		public static UInt32 ToUInt(String s) {
			if (s.ToLower().StartsWith("0x")) {
				return Convert.ToUInt32(s.Substring(2), 16);
			}
			return Convert.ToUInt32(s);
		}
		public static int ToInt(String s) {
			if (s.ToLower().StartsWith("0x")) {
				return Convert.ToInt32(s.Substring(2),16);
			}
			if(s.ToLower().StartsWith("-0x")) {
				return -Convert.ToInt32(s.Substring(3),16);
			}
			return Convert.ToInt32(s);
		}
		public static String ToHex(UInt32 u) {
			return("0x" + u.ToString("X"));
		}
		public static String ToHex(int u) {
			if (u < 0) {
				return ("-0x" + ((-u).ToString("X")));
			}
				return ("0x" + u.ToString("X"));
		}
	}
}
