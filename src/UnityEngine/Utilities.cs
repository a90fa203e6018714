/*
 * Converts between Unity Color and HSV, with hue in degrees and saturation and value as integers
 * from 0 to 255. The public FromHsv wraps the hue and clamps s and v, then calls the float
 * overload, which checks ranges and builds RGB from the hue's 60° sector. The h, s and v
 * extensions read a color's HSV back, and Offset chains both ways, so offsets that leave the range
 * wrap or clamp instead of throwing.
 */
using UnityEngine;
using System;

namespace UnityEngine
{
/// <summary>
/// HSVで色を操作するクラス
/// </summary>
public static class ColorHSV
{
	/// <summary>
	/// HSVで色を設定する
	/// </summary>
	/// <param name="h">色相（0～360で指定）</param>
	/// <param name="s">彩度（0～255で指定）</param>
	/// <param name="v">明度（0～255で指定）</param>
	/// <returns>指定したHSVの色</returns>
	public static Color FromHsv(int h, int s, int v)
	{
		while (h >= 360) h -= 360;
		while (h < 0) h += 360;
		if (s > 255) s = 255;
		if (s < 0) s = 0;
		if (v > 255) v = 255;
		if (v < 0) v = 0;
		
		// After the wrap and clamps, h is 0 to 359 and s and v are 0 to 1, so the float overload's
		// range checks pass.
		return FromHsv(h, s / 255.0f, v / 255.0f);
	}
	//HSVをRGBに変換する
	//http://ja.wikipedia.org/wiki/HSV%E8%89%B2%E7%A9%BA%E9%96%93を参考に
	private static Color FromHsv(float h, float s, float v)
	{
		if (h > 360)
		{
			throw new System.ArgumentOutOfRangeException("h", h, "0～360で指定してください。");
		}
		if (h < 0)
		{
			throw new System.ArgumentOutOfRangeException("h", h, "0～360で指定してください。");
		}
		if (s > 1)
		{
		 throw new System.ArgumentOutOfRangeException("s", s, "0.0～1.0で指定してください。");
		}
		if (s < 0)
		{
			throw new System.ArgumentOutOfRangeException("s", s, "0.0～1.0で指定してください。");
		}
			 if (v > 1)
		{
			throw new System.ArgumentOutOfRangeException("v", v, "0.0～1.0で指定してください。");
		}
		if (v < 0)
		{
			throw new System.ArgumentOutOfRangeException("v", v, "0.0～1.0で指定してください。");
		}
		
		Color res = Color.clear;
		if (s == 0)
		{
			// A gray snaps to a 1/255 step; Convert.ToInt16 rounds to even, so v 0.5 gives 127.5,
			// then 128.
			int vi = Convert.ToInt16(v * 255);
			res = new Color(vi / 255.0f, vi / 255.0f, vi / 255.0f);
		}
		else
		{
			// hi is the 60° sector and f the position inside it; h 90, s 1, v 1 gives hi 1, f 0.5,
			// m 0, n 0.5, k 0.5, and so RGB (0.5, 1, 0).
			int hi = (int)(Mathf.Floor(h / 60) % 6);
			float f = (h / 60) - hi;
			float m = v * (1 - s);
			float n = v * (1 - f * s);
			float k = v * (1 - (1 - f) * s);
			
			float vr = 0.0f;
			float vg = 0.0f;
			float vb = 0.0f;
			switch (hi)
			{
			case 0:
				vr = v;
				vg = k;
				vb = m;
				break;
			case 1:
				vr = n;
				vg = v;
				vb = m;
				break;
			case 2:
				vr = m;
				vg = v;
				vb = k;
				break;
			case 3:
				vr = m;
				vg = n;
				vb = v;
				break;
			case 4:
				vr = k;
				vg = m;
				vb = v;
				break;
			case 5:
				vr = v;
				vg = m;
				vb = n;
				break;
			default:
				break;
			}
			res = new Color(vr, vg, vb);
		}
		
		return res;
	}
}

/// <summary>
/// Color型の拡張メソッド
/// HSV型の情報を扱えるようにしています
/// </summary>
public static class ColorExtension
{
	/// <summary>
	/// Hue（色相）の値を求めます
	/// </summary>
	/// <returns>Hue（色相）</returns>
	public static int h(this Color c)
	{
	  float min = Mathf.Min(c.r, c.g, c.b);
	  float max = Mathf.Max(c.r, c.g, c.b);
	  // Black and grays have no hue and return 0.
	  if( max == 0 || max == min )
	  {
	    return 0;
	  }
	  
	  float h = 0;
		
	  if( max == c.r )
	  {
	    // For (1, 0.5, 0), red is largest and h = 60 * 0.5 / 1 = 30; for (1, 0, 0.5) it is -30,
	    // which the later step turns into 330.
	    h = 60 * ( c.g - c.b ) / ( max - min );
	  }
	  else if( max == c.g )
	  {
	    h = 60 * ( c.b - c.r ) / ( max - min ) + 120;
	  }
	  else if( max == c.b )
	  {
	    h = 60 * ( c.r - c.g ) / ( max - min ) + 240;
	  }
	  
	  if( h < 0 )
	  {
	    h += 360;
	  }
	  
	  return (int)Mathf.Round(h);
	}
	
	/// <summary>
	/// Saturation（彩度）の値を求めます
	/// </summary>
	/// <returns>Saturation（彩度）</returns>
	public static int s(this Color c)
	{
	  float min = Mathf.Min(c.r, c.g, c.b);
	  float max = Mathf.Max(c.r, c.g, c.b);
	  if( max == 0 )
	  {
	    return 0;
	  }
	  // Truncates rather than rounds, so a half step is lost; (1, 0.5, 0) gives 255.
	  return (int)(255.0f * ( max - min ) / max);
	}
	
	/// <summary>
	/// Value（明度）の値を求めます
	/// </summary>
	/// <returns>Value（明度）</returns>
	public static int v(this Color c)
	{
	  float max = Mathf.Max(c.r, c.g, c.b);
	  return (int)(255.0f * max);
	}
	
	/// <summary>
	/// HSV値を指定値でオフセットした色を返す
	/// </summary>
	/// <returns>オフセットしたど色</returns>
	public static Color Offset(this Color c, int offsetH, int offsetS, int offsetV)
	{
		// The h, s and v values are whole numbers, so a round trip with zero offsets can shift a
		// color slightly.
		int ho = c.h() + offsetH;
		int so = c.s() + offsetS;
		int vo = c.v() + offsetV;
		
		return ColorHSV.FromHsv(ho, so, vo);
	}
	
	public static string ToString2(this Color c)
	{
		return string.Format("R={0}, G={1}, B={2}, H={3}, S={4}, V={5}", c.r, c.g, c.b, c.h(), c.s(), c.v());
	}
}
}
