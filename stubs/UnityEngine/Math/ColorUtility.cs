// Stand-in for UnityEngine's ColorUtility (HTML colour strings); the real engine is not available here.
using System;
using System.Globalization;

namespace UnityEngine {
	public static class ColorUtility {
		public static bool TryParseHtmlString(string htmlString, out Color color) {
			color = default(Color);
			if (string.IsNullOrEmpty(htmlString)) return false;
			if (htmlString[0] != '#') return TryNamed(htmlString.ToLowerInvariant(), out color);
			string hex = htmlString.Substring(1);
			if (hex.Length == 3 || hex.Length == 4) {
				string wide = "";
				foreach (char c in hex) wide += new string(c, 2);
				hex = wide;
			}
			if (hex.Length != 6 && hex.Length != 8) return false;
			if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint v)) return false;
			if (hex.Length == 6) v = (v << 8) | 0xFF;
			color = new Color((v >> 24 & 0xFF) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}

		static bool TryNamed(string name, out Color color) {
			switch (name) {
				case "white": color = Color.white; return true;
				case "black": color = Color.black; return true;
				case "red": color = Color.red; return true;
				case "green": color = new Color(0f, 128f / 255f, 0f); return true;
				case "lime": color = Color.green; return true;
				case "blue": color = Color.blue; return true;
				case "cyan": case "aqua": color = Color.cyan; return true;
				case "yellow": color = new Color(1f, 1f, 0f); return true;
				case "magenta": case "fuchsia": color = new Color(1f, 0f, 1f); return true;
				case "grey": case "gray": color = new Color(128f / 255f, 128f / 255f, 128f / 255f); return true;
				// Only these names are known here; Unity also accepts others, such as orange, navy
				// and silver.
				default: color = default(Color); return false;
			}
		}
	}
}
