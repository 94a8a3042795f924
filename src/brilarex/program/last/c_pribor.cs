/*
 * Holds the program's fixed instrument settings as static read-only values, all filled in once by
 * the static constructor before any of them is first read. Block sizes for a measurement buffer
 * are built up from their parts, and the sampling rate is derived from a measurement period. The
 * sample count and the upper frequency feed c_spectr, which turns them into its frequency step and
 * its number of kept points. The rest are fixed lists of frequency values, five integer ids and
 * seven integer codes that other code reads by name.
 */
using System;

namespace brilarex.program.last
{
	#region c_pribor
	/// <summary>
	/// Static read-only fields can be assigned only here, so the static constructor is their single
	/// writer and every caller sees the same values.
	/// </summary>
	public class c_pribor
	{
		/// <summary>
		/// Payload size of one data block; the header, current point marker and lengthCrc sizes are
		/// added to it to get the full block length.
		/// </summary>
		public static readonly int lengthDataBlock;
		/// <summary>
		/// Number of blocks in one measurement block; lengthMeasBlock multiplies the full block
		/// length by it.
		/// </summary>
		public static readonly int blockNumbers;
		public static readonly int lengthHeader;
		public static readonly int lengthCurrentPointMarker;
		public static readonly int lengthCrc;
		/// <summary>
		/// Header, marker, payload and lengthCrc together: 6 + 4 + 4096 + 1 = 4107.
		/// </summary>
		public static readonly int lengthDataBlockWithHeaders;
		/// <summary>
		/// 32 blocks of 4107 each, that is 131424.
		/// </summary>
		public static readonly int lengthMeasBlock;
		/// <summary>
		/// Upper frequency limit of the spectrum; c_spectr divides it by its frequency step to get
		/// how many points it keeps.
		/// </summary>
		public static readonly int cv_high_freq;
		public static readonly double threshold;
		/// <summary>
		/// The sampling rate is 1e6 divided by this value, so 152.6 gives about 6553.08.
		/// </summary>
		public static readonly double cv_meas_period;
		public static readonly double cv_freq_sampling;
		public static readonly int cMaxPatientCount;
		/// <summary>
		/// Samples per transform, 2 to the 16th; the doubling butterfly passes in
		/// c_spectr.RealFastFourierTransform need a power of two here.
		/// </summary>
		public static readonly int cv_number_point;
		/// <summary>
		/// Each cv_freq_ar list is fixed here and is not kept sorted (cv_freq_ar4 runs downward);
		/// readonly fixes only the array reference, so an element written by any caller changes it
		/// for all readers.
		/// </summary>
		public static readonly double[] cv_freq_ar0;
		public static readonly double[] cv_freq_ar1;
		public static readonly double[] cv_freq_ar2;
		public static readonly double[] cv_freq_ar3;
		public static readonly double[] cv_freq_ar4;
		public static readonly double[] cv_freq_ar5;
		public static readonly double[] cv_freq_ar6;
		public static readonly double[] cv_freq_ar7;
		public static readonly double[] cv_freq_ar8;
		public static readonly double[] cv_freq_ar9;
		public static readonly double[] cv_freq_ar10;
		public static readonly double[] cv_freq_ar11;
		public static readonly double[] cv_freq_ar12;
		public static readonly double[] cv_freq_ar13;
		public static readonly double[] cv_freq_ar14;
		public static readonly double[] cv_freq_ar15;
		public static readonly double[] cv_freq_ar16;
		public static readonly double[] cv_freq_ar17;
		public static readonly double[] cv_freq_ar18;
		public static readonly double[] cv_freq_ar19;
		public static readonly double[] cv_freq_ar20;
		public static readonly double[] cv_freq_ar21;
		public static readonly double[] cv_freq_ar22;
		public static readonly double[] cv_freq_ar23;
		public static readonly double[] cv_freq_ar24;
		public static readonly double[] cv_freq_ar25;
		public static readonly double[] cv_freq_ar26;
		public static readonly double[] cv_freq_ar27;
		public static readonly double[] cv_freq_ar28;
		public static readonly double[] cv_freq_ar29;
		public static readonly double[] cv_freq_ar30;
		public static readonly double[] cv_freq_ar31;
		public static readonly double[] cv_freq_ar32;
		public static readonly double[] cv_freq_ar33;
		public static readonly double[] cv_freq_ar34;
		public static readonly double[] cv_freq_ar35;
		public static readonly double[] cv_freq_ar36;
		public static readonly double[] cv_freq_ar37;
		public static readonly double[] cv_freq_ar38;
		public static readonly double[] cv_freq_ar39;
		public static readonly double[] cv_freq_ar40;
		public static readonly double[] cv_freq_ar41;
		public static readonly double[] cv_freq_ar42;
		public static readonly double[] cv_freq_ar43;
		public static readonly double[] cv_freq_ar44;
		public static readonly double[] cv_freq_ar45;
		public static readonly double[] cv_freq_ar46;
		public static readonly double[] cv_freq_ar47;
		public static readonly double[] cv_freq_ar48;
		public static readonly double[] cv_freq_ar49;
		public static readonly double[] cv_freq_ar50;
		public static readonly double[] cv_freq_ar51;
		public static readonly double[] cv_freq_ar52;
		public static readonly double[] cv_freq_ar53;
		public static readonly double[] cv_freq_ar54;
		public static readonly double[] cv_freq_ar55;
		public static readonly double[] cv_freq_ar56;
		public static readonly double[] cv_freq_ar57;
		public static readonly double[] cv_freq_ar58;
		public static readonly double[] cv_freq_ar59;
		public static readonly double[] cv_freq_ar60;
		public static readonly double[] cv_freq_ar62;
		public static readonly double[] cv_freq_ar63;
		public static readonly double[] cv_freq_ar64;
		public static readonly double[] cv_freq_ar65;
		public static readonly double[] cv_freq_ar66;
		public static readonly double[] cv_freq_ar67;
		public static readonly double[] cv_freq_ar68;
		public static readonly double[] cv_freq_ar69;
		public static readonly double[] cv_freq_ar70;
		public static readonly double[] cv_freq_ar71;
		public static readonly double[] cv_freq_ar72;
		public static readonly double[] cv_freq_ar73;
		public static readonly double[] cv_freq_ar74;
		public static readonly double[] cv_freq_ar75;
		public static readonly double[] cv_freq_ar76;
		public static readonly double[] cv_freq_ar77;
		public static readonly double[] cv_freq_ar78;
		public static readonly double[] cv_freq_ar79;
		public static readonly double[] cv_freq_arSemaphore;
		/// <summary>
		/// Five ids one apart, 100 to 104, above the 1 to 7 range of the codes below, so the two
		/// sets never overlap.
		/// </summary>
		public static readonly int cv_semaphore_nosology_id;
		public static readonly int cv_semaphore_nosology_id_rel;
		public static readonly int cv_semaphore_nosology_id_rel_cor;
		public static readonly int cv_semaphore_nosology_id_0001;
		public static readonly int cv_semaphore_nosology_id_0002;
		public static readonly int Norma;
		public static readonly int Jan;
		public static readonly int HighJan;
		public static readonly int Jin;
		public static readonly int HighJin;
		public static readonly int HighHighJin;
		public static readonly int HighHighJan;

        /// <summary>
        /// Instances carry no state; every value lives in the shared static fields.
        /// </summary>
        public c_pribor()
        {
        }
        /// <summary>
        /// Runs once, before the first access to any static member; until its own assignment runs,
        /// each field still holds 0 or null.
        /// </summary>
        static c_pribor()
        {
			// Base sizes come first because the combined lengths below read them; moving those
			// sums above would add up zeros.
			lengthDataBlock = 4096;
			blockNumbers = 32;
			lengthHeader = 6;
			lengthCurrentPointMarker = 4;
			lengthCrc = 1;

			lengthDataBlockWithHeaders = lengthHeader + lengthCurrentPointMarker + lengthDataBlock + lengthCrc;
			lengthMeasBlock = lengthDataBlockWithHeaders * blockNumbers;

			cv_high_freq = 100;
			threshold = 0.001;

			cv_meas_period = 152.6;
			// Needs cv_meas_period from the line above: 1e6 / 152.6 ≈ 6553.08. Divided by
			// cv_number_point 65536 this gives c_spectr a step of about 0.09999 and 1001 points up
			// to cv_high_freq.
			cv_freq_sampling = 1.0 / cv_meas_period * 1e6;
			cMaxPatientCount = 5;

			cv_number_point = 65536;
			// cv_freq_ar0 uses plain double literals, unlike most lists below.
			cv_freq_ar0 = new Double[]{43.00, 53.00, 54.00, 54.25, 54.50, 63.00, 86.00};
			cv_freq_ar1 = new Double[]{2.8, 3.3, 3.5, 8.1};
			// Values with an f suffix are float literals widened to double and keep float
			// precision: 2.8f is stored as about 2.7999999523, not 2.8, which matters when such
			// values are compared for equality with doubles.
			cv_freq_ar2 = new Double[]{2.8f, 3.3f, 3.5f, 8.1f, 9.2f};
			cv_freq_ar3 = new Double[]{3.5, 8.1f, 43.00, 53.00, 54.00, 63.00, 86.00};
			cv_freq_ar4 = new Double[]{85.5, 6.5, 3.3f};
			cv_freq_ar5 = new Double[]{73.00, 49.00, 59.75, 55.50, 74.5};
			cv_freq_ar6 = new Double[] { 9.4f, 10f, 73f, 83f };
			cv_freq_ar7 = new Double[] { 0.9f, 2.5, 2.6f, 3.3f, 6.0, 8.5, 9.8f, 56.0, 56.25 };
			cv_freq_ar8 = new Double[]{17.0, 0.9f, 2.5, 3.3f, 9.8f};
			cv_freq_ar9 = new Double[] { 0.9f, 2.5f, 3.3f, 9.8f, 56.0f, 63.5f, 74.5f };
			cv_freq_ar10 = new Double[]{39.00, 39.5, 40.00, 40.5, 43.5, 44.00, 95.5, 41, 41.5, 42, 43};
			cv_freq_ar11 = new Double[]{3.3f, 6.0f, 9.2f, 9.45f, 9.5f};
			cv_freq_ar12 = new Double[] { 1.7f, 47.5f, 48.5f, 49.0f, 49.5f };
			cv_freq_ar13 = new Double[] { 38f, 38.5f, 95f, 95.5f, 97f };
			cv_freq_ar14 = new Double[] { 43.50, 95.50 };
			cv_freq_ar15 = new Double[] { 39f, 39.5f, 99.75f };
			cv_freq_ar16 = new Double[] { 2.65f, 9.6f, 9.7f, 67.5f };
			cv_freq_ar17 = new Double[] { 9.6f, 69f, 84.5f, 96f }; cv_freq_ar18 = new Double[] { 84.5f }; cv_freq_ar19 = new Double[] { 9.6f };
			cv_freq_ar20 = new Double[] { 2.65f, 9.6f, 9.7f, 67.5f, 4.0f };
			cv_freq_ar21 = new Double[] { 2.65f, 9.6f, 9.7f, 67.5f, 4.0f, 2.5f, 67f, 92f };
			cv_freq_ar22 = new Double[] { 2.65f, 9.6f, 9.7f, 67.5f, 4.0f, 96.0f };
			cv_freq_ar23 = new Double[] { 2.65f, 9.6f, 9.7f, 67.5f, 4.0f, 68.5f };
			cv_freq_ar24 = new Double[] { 2.65f, 9.6f, 9.7f, 67.5f, 2.0f, 2.5f, 3.0f, 3.5f, 95.0f };
			cv_freq_ar25 = new Double[] { 95.0f, 67.5f };
			cv_freq_ar26 = new Double[] { 64.5f };
			cv_freq_ar27 = new Double[] { 2.65f, 9.6f, 9.7f, 67.5f, 76.0f, 94.0f, 95.0f, 99.90f };
			cv_freq_ar28 = new Double[] { 95.0f };
			cv_freq_ar29 = new Double[] { 2.65f, 9.6f, 9.7f, 67.5f, 94.0f };
			cv_freq_ar30 = new Double[] { 25f, 27.5f, 30f, 47.5f, 50f, 52.5f, 94.0f };
			cv_freq_ar31 = new Double[] { 4f, 26.5f };
			cv_freq_ar32 = new Double[] { 52f, 92.0f };
			cv_freq_ar33 = new Double[] { 9.2f, 9.7f, 38f, 38.5f, 74f, 75.5f, 89.5f, 95.5f };
			cv_freq_ar34 = new Double[] { 11f };
			cv_freq_ar35 = new Double[] { 11.5f };
			cv_freq_ar36 = new Double[] { 0.9f, 4.0f, 8.0f, 9.4f, 9.45f, 32.5f, 46.0f, 76.5f, 86.0f, 92.0f };
			cv_freq_ar37 = new Double[] { 0.9f, 4.0f, 8.0f, 9.45f, 82.0f, 82.5f };
			cv_freq_ar38 = new Double[] { 3.5f, 3.6f, 6.3f };
			cv_freq_ar39 = new Double[] { 0.9f, 4, 8, 9.4f, 9.45f, 58.5f, 59, 72 };
			cv_freq_ar40 = new Double[] { 7.5f, 9.4f, 65.5f }; 
			cv_freq_ar41 = new Double[] { 2.6f, 4.0f, 4.9f, 9.4f, 19.5f };
			cv_freq_ar42 = new Double[] { 88.5f, 9.4f };
			cv_freq_ar43 = new Double[] { 2.5f, 2.6f, 4.0f, 4.9f, 9.4f }; 
			cv_freq_ar44 = new Double[] { 2.5f, 3.5f, 4.0f, 4.9f, 9.4f, 9.5f, 88f };
			cv_freq_ar45 = new Double[] { 99.50f };
			cv_freq_ar46 = new Double[] { 57f };
			cv_freq_ar47 = new Double[] { 2.5f };
			cv_freq_ar48 = new Double[] { 45.50f };
			cv_freq_ar49 = new Double[] { 13f, 89.00f };
			cv_freq_ar50 = new Double[] { 29f, 58.5f };
			cv_freq_ar51 = new Double[] { 8.50f };
			cv_freq_ar52 = new Double[] { 20f, 22f, 42f, 49f, 63f };
			cv_freq_ar53 = new Double[] { 62.5f, 64.5f, 67.5f, 76.0f, 76.5f, 95.0f, 100f };
			cv_freq_ar54 = new Double[] { 0.9f, 2.5f, 3.3f, 9.2f, 69.0f, 79.0f, 95.5f };
			cv_freq_ar55 = new Double[] { 11.5f, 19.5f, 26.0f, 58.0f, 69.0f, 79.0f, 84.5f, 97.5f };
			cv_freq_ar56 = new Double[] { 0.7f, 1.7f, 2.6f, 9.2f, 9.4f, 35.5f, 36.0f, 36.5f, 1.7f, 3.8f, 8.1f, 9.6f };
			cv_freq_ar57 = new Double[] { 1.2f, 9.4f };
			cv_freq_ar58 = new Double[] { 2.65f, 9.6f, 9.7f, 67.5f, 76.0f, 95.0f, 99.90f, 2.5f, 67.0f, 92f, 94 };
			cv_freq_ar59 = new Double[] { 2.65f, 9.6f, 9.7f, 67.5f, 76.0f, 95.0f, 99.90f, 96f, 94f };
			cv_freq_ar60 = new Double[] { 2.65f, 9.6f, 9.7f, 67.5f, 76.0f, 95.0f, 99.90f, 68.5f, 94.0f };
			cv_freq_ar62 = new Double[] { 9.5f, 62f };
			cv_freq_ar63 = new Double[] { 1.6f, 3.2f, 3.8f, 4.8f, 5.8f, 6.4f, 7.2f };
			cv_freq_ar64 = new Double[] { 62.5f };
			cv_freq_ar65 = new Double[] { 2.6f, 8f, 9.400f, 60f, 61f, 62f, 63f, 64.5f, 66f, 68f };
			cv_freq_ar66 = new Double[] { 8.25f, 9.35f };
			cv_freq_ar67 = new Double[] { 3.5f, 3.8f, 8.1f, 9.400f };
			cv_freq_ar68 = new Double[] { 3.8f, 5.9f, 7.7f, 63f, 65f };
			cv_freq_ar69 = new Double[] { 8.1f, 64.8f, 68.5f, 87f };
			cv_freq_ar70 = new Double[] { 8.1f, 9.4f };
			cv_freq_ar71 = new Double[] { 2.8f, 3.3f, 8.1f, 9.2f };
			cv_freq_ar72 = new Double[] { 52.75f, 53.00f, 53.5f };
			cv_freq_ar73 = new Double[] { 9.45f, 52.75f, 53.00f };
			cv_freq_ar74 = new Double[] { 13f, 32.5f, 35f, 37.5f, 62.5f, 67.5f };
            cv_freq_ar75 = new Double[] { 43.5f, 88f };
            cv_freq_ar76 = new Double[] { 3.5f, 5.8f };
			cv_freq_ar77 = new Double[] { 2.2f, 10f };
			cv_freq_ar78 = new Double[] { 2.45f, 3.6f, 3.9f, 6.3f, 8.5f };
			cv_freq_ar79 = new Double[] { 1.2f, 3.5f, 5.8f, 9.6f };
			// Integer entries such as 10 and 88 convert to exact doubles; the f-suffixed ones keep
			// float precision.
			cv_freq_arSemaphore = new Double[] { 2.2f, 7.5f, 10, 17.9f, 20f, 20.4f, 24.5f, 31.1f, 31.5f, 33.3f, 37.5f, 43.5f, 47.5f, 56.5f, 88 };
			cv_semaphore_nosology_id = 100;
			cv_semaphore_nosology_id_rel = 101;
			cv_semaphore_nosology_id_rel_cor = 102;
			cv_semaphore_nosology_id_0001 = 103;
			cv_semaphore_nosology_id_0002 = 104;

			// Seven distinct codes from 1 to 7 in declaration order; none is 0, the default value
			// of an unassigned int.
			Norma = 1;
			Jan = 2;
			HighJan = 3;
			Jin = 4;
			HighJin = 5;
			HighHighJin = 6;
			HighHighJan = 7;
      
        }



	}
	#endregion
}
