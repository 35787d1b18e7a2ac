using System;

namespace Galrano.UI_Utils
{
	/// <summary>
	/// This class is designed to provide a copy and paste buffer for the 
	/// program.
	/// </summary>
	public sealed class CopyPasteCtrl
	{
		private CopyPasteCtrl()
		{
		}

		public static CopyPasteCtrl Instance()
		{ 
			// Created lazily without locking.
			if (theInstance == null)
			{ 
				theInstance = new CopyPasteCtrl();
			} 
			return theInstance;
		} 

		/// <summary>
		/// Place to store the object for the copy and paste
		/// simulation.
		/// </summary>
		private object toCopyObject = null;
		private static CopyPasteCtrl theInstance = null;

		#region copy
		/// <summary>
		/// Only the reference is stored. Paste returns the same object, so later changes to it show
		/// up when it is pasted.
		/// </summary>
		public void Copy(object obj) { toCopyObject = obj; }
		#endregion
		
		#region paste
		/// <summary>
		/// Paste the object
		/// </summary>
		/// <returns>
		/// A reference to an object.
		/// </returns>
		public Object Paste() { return toCopyObject; }
		
		#endregion
		
		#region clear
		/// <summary>
		/// After Clear, Paste returns null until Copy is called again.
		/// </summary>
		public void Clear() { toCopyObject = null; }
		#endregion
	}
}
