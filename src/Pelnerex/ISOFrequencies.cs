/*
 * Holds fixed tables of ISO band centre frequencies, nominal and exact, for 1/3-octave, 2/3-octave
 * and octave spacing, with their band counts and band widths. The exact 1/3-octave values step by
 * a factor of about 1.2589 (100 to 125.89254), so ten steps make a factor of ten (100 to 1000).
 * The 2/3-octave and octave exact tables are every second and every third entry of that table.
 * ISOFreqNominalFromGEQType picks a nominal table from a type string.
 */
using System.Diagnostics;

namespace Dratavia.BRABEVIO.Pelnerex
{
	/// <summary>
	/// ISO frequencies etc...
	/// </summary>
	public static class ISOFrequencies
	{
		public static readonly float[] ISOFreq1_3rdOctNominal   = { 20, 25, 31.5f, 40, 50, 63, 80, 100, 125, 160, 200, 250, 315, 400, 500,
																	630, 800, 1000, 1250, 1600, 2000, 2500, 3150, 4000, 5000, 6300,
																	8000, 10000, 12500, 16000, 20000 }; 

		/// <summary>
		/// Matches the 31 entries in both 1/3-octave tables; 15 and 10 below match their tables the
		/// same way.
		/// </summary>
		public const int ISOFreq1_3rdOctNumBands = 31;  // Number of ISONominalFreq values
		public static readonly float[] ISOFreq2_3rdOctNominal   = { 25, 40, 63, 100, 160, 250, 400, 630, 1000, 1600, 2500, 4000, 6300, 10000, 16000 }; 
		public const int ISOFreq2_3rdOctNumBands = 15;

		public static readonly float[] ISOFreqOctNominal        = { 31.5f, 63, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 }; 
		public const int ISOFreqOctNumBands = 10;

		public static readonly float[] ISOFreq1_3rdOctExact     = { 19.952623f, 25.118864f, 31.622778f, 39.81072f, 50.118725f, 63.095734f, 79.43282f, 100f, 125.89254f, 158.48932f, 
																	199.52623f, 251.18864f, 316.22778f, 398.10718f, 501.18723f, 630.95734f, 794.32825f, 1000f, 1258.9254f, 1584.8932f,
																	1995.2623f, 2511.8865f, 3162.2776f, 3981.0718f, 5011.872f, 6309.573f, 7943.282f, 10000f, 12589.254f, 15848.932f, 19952.623f };

		public static readonly float[] ISOFreq2_3rdOctExact     = {	25.118864f, 39.81072f, 63.095734f, 100f, 158.48932f, 251.18864f, 398.10718f, 630.95734f, 1000f, 
																	1584.8932f, 2511.8865f, 3981.0718f, 6309.573f, 10000f, 15848.932f };

		public static readonly float[] ISOFreqOctExact          = { 31.622778f, 63.095734f, 125.89254f, 251.18864f, 501.18723f, 1000, 1995.2623f, 3981.0718f, 7943.282f, 15848.932f };

		#region SA conversion factors

		public const float ISOFreq1_3rdOctBandwidthOct = 0.3321928f;
		/// <summary>
		/// The 2/3-octave width is exactly twice the 1/3-octave width, and the octave width is
		/// three times it.
		/// </summary>
		public const float ISOFreq2_3rdOctBandwidthOct = 0.6643856f;
		public const float ISOFreqOctBandwidthOct = 0.9965784f;

		#endregion

		/// <summary>
		/// Returns the shared static array itself rather than a copy, so element changes reach
		/// every caller.
		/// </summary>
		public static float[] ISOFreqNominalFromGEQType(string geqType)
		{
			switch (geqType)
			{
				case "1": return ISOFreqOctNominal;
				case "2/3": return ISOFreq2_3rdOctNominal;
				case "1/3": return ISOFreq1_3rdOctNominal;
			}

			// Any other string, null included, asserts in debug builds and then falls back to the
			// 1/3-octave table.
			Debug.Fail("Invalid geqtype");
			return ISOFreq1_3rdOctNominal;
		}
    
	}
}
