/*
 * Single shared converter between stored integer data values and display units, with its own unit
 * name, factor and scale factor for each axis. Display values are data values divided by the
 * factor and rounded to 0.1. Data values are display values times the factor, rounded to an
 * integer. The defaults are "mm" with factor 10.
 */
using System;

namespace Galrano.Utils
{
	/// <summary>
	/// Util Klasse für Einheitenwandlung.
	/// Singleton!
	/// </summary>
	public sealed class UnitManager
	{
		static UnitManager theInstance = null;

		const double minFactor = 0.0001;

		private string unitNameX = null;
		private string unitNameY = null;
		private double factorX = 0;		//Makro <-> unitName
		private double factorY = 0;		//Makro <-> unitName
		private double scaleFactorX = 0;
		private double scaleFactorY = 0;
		private double precision = 0.1;// Genauigkeit mm 

		/// <summary>
		/// Ctor.
		/// </summary>
		private UnitManager()
		{
			// default mm1
			unitNameX = "mm";
			factorX = 10;
			scaleFactorX = 0.1;
			unitNameY = "mm";
			factorY = 10;
			scaleFactorY = 0.1;
		}

		public static UnitManager Instance()
		{
			if (theInstance == null)
			{
				theInstance = new UnitManager();
			}
			return theInstance;
		}

		/// <summary>
		/// A zero factor is replaced by 0.0001 so the division in GetUnitValueX cannot divide by
		/// zero. The scale factor is only stored and returned.
		/// </summary>
		public void InitXAxis(string unitName, double factor, double scaleFactor)
		{
			if (0 == factor) factor = minFactor; // devision by zero
			unitNameX = unitName;
			factorX = factor;
			scaleFactorX = scaleFactor;
		}

		public void InitYAxis(string unitName, double factor, double scaleFactor)
		{
			if (0 == factor) factor = minFactor; // devision by zero
			unitNameY = unitName;
			factorY = factor;
			scaleFactorY = scaleFactor;
		}

		public string GetUnitNameX()
		{
			return unitNameX;
		}

		public string GetUnitNameY()
		{
			return unitNameY;
		}

		public double GetUnitValueX(double val)
		{
			return Round(val / factorX);
		}

		public double GetUnitValueY(double val)
		{
			return Round(val / factorY);
		}

		public int GetDataValueX(double val)
		{
			// Adds 0.5 before the cast to round: with factor 10, 2.46 gives (int)25.1 = 25.
			return (int)(val * factorX + 0.5); // Rundung.
		}

		/// <summary>
		/// A null, empty or unparsable string yields 0. Parsing goes through Convert.ToSingle with
		/// the current culture.
		/// </summary>
		public int GetDataValueX(string val)
		{
			try
			{
				if (val != null && 0 < val.Length)
				{
					Single d = Convert.ToSingle(val);
					return GetDataValueX(d);
				}
				return 0;
			}
			catch
			{
				return 0;
			}
		}

		public int GetDataValueY(double val)
		{
			try
			{
				return (int)(val * factorY + 0.5); // Rundung.
			}
			catch
			{
				return 0;
			}
		}

		public int GetDataValueY(string val)
		{
			try
			{
				if (val != null && 0 < val.Length)
				{
					Double d = Convert.ToSingle(val);
					return GetDataValueY(d);
				}
				return 0;
			}
			catch
			{
				return 0;
			}
		}

		public double GetScaleFactorX()
		{
			return scaleFactorX;
		}

		public double GetScaleFactorY()
		{
			return scaleFactorY;
		}

		/// <summary>
		/// Rounds to the nearest multiple of precision: 2.46 / 0.1 = 24.6, adding 0.5 and flooring
		/// gives 25, and times 0.1 that gives 2.5.
		/// </summary>
		private double Round(double val)
		{
			int intVal = (int)Math.Floor((val / precision) + 0.5);
			return intVal * precision;
		}
	}
}
