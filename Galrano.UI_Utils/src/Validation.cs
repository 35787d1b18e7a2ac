/*
 * Supplies Validating event handlers from one lazily created instance: two parse the text as a
 * double in the current thread's culture, one of them also rejecting negative values, and one
 * rejects text containing \, /, <, >, |, : or *. On failure each shows a UITextRes message and
 * sets e.Cancel.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

namespace Galrano.UI_Utils
{
	/// <summary>
	/// Summary description for Validation.
	/// </summary>
	public sealed class Validation
	{
		#region public methods
		public static Validation Instance()
		{
			if (null != theInstance)
				return theInstance;
			theInstance = new Validation();
			return theInstance;	
		}
		public void OnValidatingPositiveFloat(Object sender, CancelEventArgs e)
		{
			// The sender must be a TextBox or this cast throws; OnValidatingText casts to Control
			// instead.
			string text = ((TextBox) sender).Text;
			double retVal = 1;
			CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
			if (false == Double.TryParse(text, NumberStyles.Float, cultureInfo, out retVal))
			{
				MessageBox.Show(uiTextRes.GetValue("msg_WrongInput_Float"),uiTextRes.GetValue("msg_Error"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				e.Cancel = true;
				return;
			} 
			// Zero passes, so "0" is accepted while "-0.5" parses but is rejected here.
			if (0 > retVal)
			{
				MessageBox.Show(uiTextRes.GetValue("msg_WrongInput_PosFloat"),uiTextRes.GetValue("msg_Error"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				e.Cancel = true;
			}
		}
		public void OnValidatingFloat(Object sender, CancelEventArgs e)
		{
			string text = ((TextBox) sender).Text;
			CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
			double retVal = 0;
			if (false == Double.TryParse(text, NumberStyles.Float, cultureInfo, out retVal))
			{
				MessageBox.Show(uiTextRes.GetValue("msg_WrongInput_Float"),uiTextRes.GetValue("msg_Error"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				e.Cancel = true;
			}
		}
		public void OnValidatingText(Object sender, CancelEventArgs e) 
		{
			string text = ((Control) sender).Text;
			char[] sepChars = {'\\', '/', '<', '>', '|', ':', '*'};
			// IndexOfAny returns -1 when none of the characters occurs, so an empty text passes.
			if (-1 < text.IndexOfAny(sepChars))
			{
				MessageBox.Show(uiTextRes.GetValue("msg_WrongInput_Text"),uiTextRes.GetValue("msg_Error"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				e.Cancel = true;
			}
		}
		#endregion
		private static Validation theInstance = null;
		private static UITextRes uiTextRes = UITextRes.Instance();
	}
}
