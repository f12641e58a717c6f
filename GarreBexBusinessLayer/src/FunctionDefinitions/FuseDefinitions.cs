/*
 * Holds fixed lookup data for fuse types: two ordered lists of fuse types, tables of numeric
 * limits, and string labels for times and rated currents. The two fuse lists and the
 * type-to-currents dictionary are built lazily when their properties are first read. They are then
 * cached in static fields, so every later read returns the same instance. The limit and label
 * arrays are static readonly fields that other code reads directly. No call order is needed,
 * because each property builds its own data when it is first asked for.
 */
using System.Collections.Generic;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
	public static class FuseDefinitions
	{
		/// <summary>
		/// Null until EuroFuseSet or BritishFuseSet is first read; after that the cached list is
		/// returned, so an item one caller adds or removes is seen by all later callers.
		/// </summary>
		private static List<FuseType> euroFuseSet = null;
		private static List<FuseType> britishFuseSet = null;

		/// <summary>
		/// Returns the cached type-to-currents map and builds it on first access; the builder uses
		/// Dictionary.Add, which throws on a duplicate key, so it must run only while the field is
		/// still null.
		/// </summary>
		public static Dictionary<FuseType, string[]> CurrentDictionary
		{
			get
			{
				if (currentDictionary == null)
				{
					initCurrentDictionaty();
				}
				return currentDictionary;

			}
		}

		public static List<FuseType> EuroFuseSet
		{
			get
			{
				// Fills the list once, in this fixed order; NO comes first in both sets, so index
				// 0 of either list is NO.
				if (euroFuseSet == null)
				{
					euroFuseSet = new List<FuseType>();

					addFuseToSet(euroFuseSet, FuseType.NO);
					addFuseToSet(euroFuseSet, FuseType.NV);
					addFuseToSet(euroFuseSet, FuseType.gG);
					addFuseToSet(euroFuseSet, FuseType.B);
					addFuseToSet(euroFuseSet, FuseType.C);
					addFuseToSet(euroFuseSet, FuseType.K);
					addFuseToSet(euroFuseSet, FuseType.D);
				}
				return euroFuseSet;
			}

		}

		public static List<FuseType> BritishFuseSet
		{
			get
			{
				// Follows the same pattern as EuroFuseSet with eight entries, again starting with
				// NO, so NO is the only type the two sets share.
				if (britishFuseSet == null)
				{
					britishFuseSet = new List<FuseType>();

					addFuseToSet(britishFuseSet, FuseType.NO);
					addFuseToSet(britishFuseSet, FuseType.BS88);
					addFuseToSet(britishFuseSet, FuseType.BS3036);
					addFuseToSet(britishFuseSet, FuseType.BS1361);
					addFuseToSet(britishFuseSet, FuseType.BS1362);
					addFuseToSet(britishFuseSet, FuseType.B_ALPHATEK);
					addFuseToSet(britishFuseSet, FuseType.C_ALPHATEK);
					addFuseToSet(britishFuseSet, FuseType.D_ALPHATEK);					
				}
				return britishFuseSet;
			}

		}

		/// <summary>
		/// Appends without checking for duplicates; each type appears once only because each getter
		/// names it once.
		/// </summary>
		private static void addFuseToSet(List<FuseType> fuseSet, FuseType fuseType)
		{
			fuseSet.Add(fuseType);


		}

		/// <summary>
		/// Five runs of 24 values, 120 in all: the number of runs matches the five entries of TIME,
		/// and the run length matches the 24 labels in NV_CURRENT.
		/// </summary>
		public static readonly double[] NV_LIMIT = new double[]
			{
				32.5, 65.6, 102.8, 165.8, 206.9, 276.8, 361.3, 618.1, 919.2, 1217.20, 1567.20, 2075.30, 2826.30, 3538.20, 4555.50, 6032.40, 7766.80, 10577.70, 13619, 19619.30, 19712.30, 25260.30, 34402.10, 45555.10,
				22.30, 46.40, 70.00, 115.30, 150.80, 204.20, 257.50, 453.20, 640.00, 821.70, 1133.10, 1429.00, 2006.00, 2485.10, 3488.50, 4399.60, 6066.60, 7929.10, 10933.50, 14037.40, 17766.90, 20059.80, 23555.50, 36152.60,
				18.70, 38.80, 56.50, 96.50, 126.10, 170.80, 215.40, 374.00, 545.00, 663.30, 964.90, 1195.40, 1708.30, 2042.10, 2970.80, 3615.30, 4985.10, 6632.90, 8825.40, 11534.90, 14341.30, 16192.10, 19356.30, 29182.10,
				15.90, 31.90, 46.40, 80.70, 107.40, 145.50, 180.20, 308.70, 464.20, 545.00, 836.50, 1018.00, 1454.80, 1678.10, 2529.90, 2918.20, 4096.40, 5450.50, 7515.70, 9310.90, 11996.90, 13545.10, 16192.10, 24411.60,
				9.10, 18.70, 26.70, 46.40, 66.30, 86.70, 109.30, 169.50, 266.90, 319.10, 447.90, 585.40, 765.10, 947.90, 1354.50, 1590.60, 2272.90, 2766.10, 3952.70, 4985.10, 6423.20, 7252.10, 9146.20, 13070.10 
				 };

		/// <summary>
		/// Five runs of 15 values, matching TIME's five entries and the 15 labels in gG_CURRENT;
		/// the columns differ from NV_LIMIT because gG_CURRENT has its own labels, e.g. the fifth
		/// value of each run lines up with "13A" rather than "16A".
		/// </summary>
		public static readonly double[] gG_LIMIT = new double[] 
				{ 
					32.5, 65.6, 102.8, 165.8, 193.10, 206.90, 276.80, 361.30, 539.10, 618.10, 694.20, 919.20, 1217.20, 1567.20, 2075.30, 
					22.30, 46.40, 70.00, 115.30, 144.80, 150.80, 204.20, 257.50, 361.50, 453.20, 464.20, 640.00, 821.70, 1133.10, 1429.00, 
					18.70, 38.80, 56.50, 96.50, 117.90, 126.10, 170.80, 215.40, 307.90, 374.00, 381.40, 545.00, 663.30, 964.90, 1195.40, 
					15.90, 31.90, 46.40, 80.70, 100.00, 107.40, 145.50, 180.20, 271.70, 308.70, 319.10, 464.20, 545.00, 836.50, 1018.00, 
					9.10, 18.70, 26.70, 46.40, 56.20, 66.30, 86.70, 109.30, 159.10, 169.50, 190.10, 266.90, 319.10, 447.90, 585.40
				};
		/// <summary>
		/// The same ten values repeat in each of five runs, so the value found does not depend on
		/// which run is chosen; ten matches the length of B_CURRENT.
		/// </summary>
		public static readonly double[] B_LIMIT = new double[]
			{
				30.00, 50.00, 65.00, 80.00, 100.00, 125.00, 160.00, 200.00, 250.00, 315.00, 30.00, 50.00, 65.00, 80.00, 100.00, 125.00, 160.00, 200.00, 250.00, 315.00,
				30.00, 50.00, 65.00, 80.00, 100.00, 125.00, 160.00, 200.00, 250.00, 315.00, 30.00, 50.00, 65.00, 80.00, 100.00, 125.00, 160.00, 200.00, 250.00, 315.00,
				30.00, 50.00, 65.00, 80.00, 100.00, 125.00, 160.00, 200.00, 250.00, 315.00
			};

		/// <summary>
		/// Five runs of 15 values, matching the 15 labels of CKD_CURRENT; the first four runs are
		/// identical and only the fifth differs.
		/// </summary>
		public static readonly double[] C_LIMIT = new double[]
			{
				5.00, 10.00, 16.00, 20.00, 40.00, 60.00, 100.00, 130.00, 160.00, 200.00, 250.00, 320.00, 400.00, 500.00, 630.00, 5.00, 10.00, 16.00, 20.00, 40.00, 60.00, 100.00, 130.00,
				160.00, 200.00, 250.00, 320.00, 400.00, 500.00, 630.00, 5.00, 10.00, 16.00, 20.00, 40.00, 60.00, 100.00, 130.00, 160.00, 200.00, 250.00, 320.00, 400.00, 500.00, 630.00,
				5.00, 10.00, 16.00, 20.00, 40.00, 60.00, 100.00, 130.00, 160.00, 200.00, 250.00, 320.00, 400.00, 500.00, 630.00,
				2.70, 5.40, 8.60, 10.80, 21.60, 32.40, 54.00, 70.20, 86.40, 108.00, 135.00, 172.80, 216.00, 270.00, 340.20
			};

		/// <summary>
		/// Holds 60 values in five runs of 12, and the first four runs repeat the same values.
		/// </summary>
		public static readonly double[] K_LIMIT = new double[]
			{
				7.50, 15.00, 24.00, 30.00, 60.00, 90.00, 150.00, 195.00, 240.00, 300.00, 375.00, 480.00, 7.50, 15.00, 24.00, 30.00, 60.00, 90.00, 150.00, 195.00, 240.00,
				300.00, 375.00, 480.00, 7.50, 15.00, 24.00, 30.00, 60.00, 90.00, 150.00, 195.00, 240.00, 300.00, 375.00, 480.00,7.50, 15.00, 24.00, 30.00, 60.00, 90.00, 150.00,
				195.00, 240.00, 300.00, 375.00, 480.00,0.00, 0.00, 0.00, 0.00, 0.00, 0.00, 0.00, 0.00, 0.00, 0.00, 0.00, 0.00
			};

		/// <summary>
		/// Laid out like K_LIMIT, as five runs of 12 with the first four identical; its fifth run
		/// repeats the first 12 values of C_LIMIT's fifth run.
		/// </summary>
		public static readonly double[] D_LIMIT = new double[]
			{
				10.00, 20.00, 32.00, 40.00, 80.00, 120.00, 200.00, 260.00, 320.00, 400.00, 500.00, 640.00, 10.00, 20.00, 32.00, 40.00, 80.00, 120.00, 200.00, 260.00, 320.00,
				400.00, 500.00, 640.00, 10.00, 20.00, 32.00, 40.00, 80.00, 120.00, 200.00, 260.00, 320.00, 400.00, 500.00, 640.00,10.00, 20.00, 32.00, 40.00, 80.00, 120.00, 200.00,
				260.00, 320.00, 400.00, 500.00, 640.00,2.70, 5.40, 8.60, 10.80, 21.60, 32.40, 54.00, 70.20, 86.40, 108.00, 135.00, 172.80
			};

		public static readonly double[] BS88_LIMIT_OHM = new double[]
			{
				  5.8, 3.53, 1.89, 1.2, 0.99, 0.69, 0.53, 0.39, 6.66, 3.99, 2.11, 1.38, 1.13, 0.82, 0.65, 0.47, 10.57, 5.8, 3.27, 2.28, 1.8, 
				  1.44, 1.05, 0.82, 0.64, 0.45, 0.33, 0.26, 0.2, 0.15
			};

		public static readonly double[] BS3036_LIMIT_OHM = new double[]
			{
				5.63, 1.44, 1.0, 0.6, 0.31, 7.5, 2.0, 1.39, 0.86, 0.47, 13.88, 4.19, 3.0, 2.07, 1.24, 0.88, 0.42
			};

		public static readonly double[] BS1361_LIMIT_OHM = new double[]
			{
				7.2, 2.25, 1.16, 0.75, 0.38, 8.17, 2.57, 1.33, 0.9, 0.45, 12.8, 3.91, 2.2, 1.44, 0.75, 0.54, 0.39, 0.29
			};

		/// <summary>
		/// Its three values equal BS_TIME's three entries times the single label in BS1362_CURRENT.
		/// </summary>
		public static readonly double[] BS1362_LIMIT_OHM = new double[]
			{
				1.61, 1.9, 3.0
			};
		/// <summary>
		/// Holds 36 values in three identical runs of 12, matching BS_TIME's three entries and the
		/// 12 labels of BCD_A_CURRENT that the dictionary gives each alphatek type.
		/// </summary>
		public static readonly double[] B_ALPHATEK_LIMIT_OHM = new double[] 
				{ 6, 3.60, 2.25, 1.8, 1.44, 1.13, 0.9, 0.72, 0.57, 0.45, 0.36, 0.29, 
				 6, 3.60, 2.25, 1.8, 1.44, 1.13, 0.9, 0.72, 0.57, 0.45, 0.36, 0.29, 
				 6, 3.60, 2.25, 1.8, 1.44, 1.13, 0.9, 0.72, 0.57, 0.45, 0.36, 0.29 };

		public static readonly double[] C_ALPHATEK_LIMIT_OHM = new double[] 
				{ 3, 1.8, 1.13, 0.9, 0.72, 0.56, 0.45, 0.36, 0.29, 0.23, 0.18, 0.14, 
				 3, 1.8, 1.13, 0.9, 0.72, 0.56, 0.45, 0.36, 0.29, 0.23, 0.18, 0.14, 
				 3, 1.8, 1.13, 0.9, 0.72, 0.56, 0.45, 0.36, 0.29, 0.23, 0.18, 0.14 };

		public static readonly double[] D_ALPHATEK_LIMIT_OHM = new double[] 
				{ 1.5, 0.9, 0.56, 0.45, 0.36, 0.28, 0.23, 0.18, 0.14, 0.11, 0.09, 0.08, 
				 1.5, 0.9, 0.56, 0.45, 0.36, 0.28, 0.23, 0.18, 0.14, 0.11, 0.09, 0.08, 
				 1.5, 0.9, 0.56, 0.45, 0.36, 0.28, 0.23, 0.18, 0.14, 0.11, 0.09, 0.08 }; 

		/// <summary>
		/// BS_TIME holds exactly the last three entries of TIME, in the same order.
		/// </summary>
		public static readonly string[] TIME = new string[] { "35ms", "0.1s", "0.2s", "0.4s", "5s" };
		public static readonly string[] BS_TIME = new string[] { "0.2s", "0.4s", "5s" };

		public static readonly string[] NV_CURRENT = new string[] { "2A", "4A", "6A", "10A", "16A", "20A", "25A", "35A", "50A", "63A", "80A", "100A", "125A", "160A", "200A", "250A", "315A", "400A", "500A", "630A", "710A", "800A", "1000A", "1250A" };
		public static readonly string[] gG_CURRENT = new string[] { "2A", "4A", "6A", "10A", "13A", "16A", "20A", "25A", "32A", "35A", "40A", "50A", "63A", "80A", "100A" };

		public static readonly string[] BS88_CURRENT = new string[] { "6A", "10A", "16A", "20A", "25A", "32A", "40A", "50A", "63A", "80A", "100A", "125A", "160A", "200A" };
		public static readonly string[] B_CURRENT = new string[] { "6A",  "10A", "13A", "16A", "20A", "25A", "32A", "40A", "50A", "63A" };

		/// <summary>
		/// Shared by all three alphatek types, as CKD_CURRENT is shared by C, K and D, so the same
		/// array instance sits under several keys and a change to one element shows under each of
		/// them.
		/// </summary>
		public static readonly string[] BCD_A_CURRENT = new string[] { "6A", "10A", "16A", "20A", "25A", "32A", "40A", "50A", "63A", "80A", "100A", "125A" };
		public static readonly string[] CKD_CURRENT = new string[] { "0.5A", "1.0A", "1.6A", "2A", "4A", "6A", "10A", "13A", "16A", "20A", "25A", "32A", "40A", "50A", "63A" };

		public static readonly string[] BS3036_CURRENT = new string[] { "5A", "15A", "20A", "30A", "45A", "60A", "100A" };
		public static readonly string[] BS1361_CURRENT = new string[] { "5A", "15A", "20A", "30A", "45A", "60A", "80A", "100A" };
		public static readonly string[] BS1362_CURRENT = new string[] { "13A" };

		/// <summary>
		/// Declared null and filled only by initCurrentDictionaty, which CurrentDictionary calls on
		/// its first read.
		/// </summary>
		private static Dictionary<FuseType, string[]> currentDictionary = null;

		private static void initCurrentDictionaty()
		{
			// Adds 14 keys, which covers every type in EuroFuseSet and BritishFuseSet; looking up
			// a type that has no key here makes the indexer throw KeyNotFoundException.
			currentDictionary = new Dictionary<FuseType, string[]>();
						
			// NO maps to a null array rather than being left out, so a lookup for NO succeeds but
			// callers must handle a null result.
			currentDictionary.Add(FuseType.NO,null);
			currentDictionary.Add(FuseType.NV, NV_CURRENT);
			currentDictionary.Add(FuseType.gG, gG_CURRENT);
			currentDictionary.Add(FuseType.B, B_CURRENT);
			currentDictionary.Add(FuseType.C, CKD_CURRENT);
			currentDictionary.Add(FuseType.K, CKD_CURRENT);
			currentDictionary.Add(FuseType.D, CKD_CURRENT);
			currentDictionary.Add(FuseType.BS88, BS88_CURRENT);
			currentDictionary.Add(FuseType.BS3036, BS3036_CURRENT);
			currentDictionary.Add(FuseType.BS1361, BS1361_CURRENT);
			currentDictionary.Add(FuseType.B_ALPHATEK, BCD_A_CURRENT);
			currentDictionary.Add(FuseType.C_ALPHATEK, BCD_A_CURRENT);
			currentDictionary.Add(FuseType.D_ALPHATEK, BCD_A_CURRENT);
			currentDictionary.Add(FuseType.BS1362, BS1362_CURRENT);
		}


	}
}
