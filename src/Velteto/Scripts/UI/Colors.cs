/*
 * Converts colours between RGB and HSV, every channel from 0 to 1, with hue split into six sectors
 * of the colour wheel.
 */
using UnityEngine;

public static class Colors {

	// h, s and v from 0 to 1
	public static void RGBToHSV(Color color, out float h, out float s, out float v) {
		float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
		float delta = max - Mathf.Min(color.r, Mathf.Min(color.g, color.b));

		v = max;
		s = max > 0 ? delta / max : 0;
		if (delta == 0)
			h = 0;
		else if (max == color.r)
			h = (color.g - color.b) / delta;
		else if (max == color.g)
			h = 2 + (color.b - color.r) / delta;
		else
			h = 4 + (color.r - color.g) / delta;
		// Sector values run from -1 to 5; negatives wrap by 6, then divide by 6. Pure blue gives
		// 4, so h = 0.667.
		h = (h < 0 ? h + 6 : h) / 6;
	}

	public static Color HSVToRGB(float h, float s, float v) {
		// Modulo 6 makes h = 1 the same sector as 0, red.
		float sector = (h * 6) % 6;
		int i = Mathf.FloorToInt(sector);
		float f = sector - i;
		float p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));

		// For example, h 0.5, s 1, v 1 gives sector 3 with f 0, so q = 1 and the colour is (0, 1,
		// 1), cyan.
		switch (i) {
		case 0: return new Color(v, t, p);
		case 1: return new Color(q, v, p);
		case 2: return new Color(p, v, t);
		case 3: return new Color(p, q, v);
		case 4: return new Color(t, p, v);
		default: return new Color(v, p, q);
		}
	}
}
