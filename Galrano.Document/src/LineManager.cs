using System;
using System.Collections;
using System.Runtime.Serialization;
using Galrano.Interfaces;
using Galrano.Utils;
using System.Diagnostics;

namespace Galrano.Document
{
	/// <summary>
	// subclass this to change the line management behavior.
	// contains the logic of where to start a new line
	/// </summary>
	[Serializable()]
	public class LineManager : ILineManager, ISerializable
	{
		/// <summary>
		/// Lines in the order they were added; AddLine only appends, so each new line starts at the
		/// previous current line's bottom.
		/// </summary>
		private ArrayList lines              = new ArrayList();
		/// <summary>
		/// Maps each label to the Line it was placed on; it is the only record of which labels are
		/// already placed, so a label is never added twice.
		/// </summary>
		private Hashtable labelToLine        = new Hashtable();
		/// <summary>
		/// Line that new labels join; null until the first label arrives or after ClearLines.
		/// </summary>
		private Line      curLine            = null;

		#region members
		public LineManager()
		{
		}

		/// <summary>
		/// add a label to the curLine or to a new line (as determined by the line manager)
		/// </summary>
		/// <param name="label"></param>
		public void AddLabel( ILabel label, IPageBorder pageBorder, int spacing)
		{
			// A null label or page border is ignored and leaves the lines unchanged.
			if( label== null || pageBorder == null)
				return;	

			// A label already mapped to a line is skipped, so calling this again for the same
			// label is harmless.
			if( labelToLine.Contains( label) == false)
			{
				// The label's lower edge; spacing is added below it as the gap to the next line.
				int labelBottom = label.Position.Y + label.Height;
				if( curLine == null)
				{
					// The first line starts at the page border top, not at the label's own top.
					curLine = new Line( pageBorder.Top, labelBottom + spacing );
					lines.Add( curLine);
				}
				else
				{
					// Every later label joins the current line; a new line only begins after
					// AddLine.
					curLine.Insert( label.Position.Y, labelBottom + spacing);
				}
				labelToLine.Add( label, curLine);
			}
		}

		/// <summary>
		/// create lines and assign labels to lines
		/// </summary>
		/// <param name="labels"></param>
		public void InitLines( ArrayList labels, IPageBorder pageBorder, int spacing)
		{
			if( labels != null)
			{
				// Placement restarts from an empty state, but only when a list is given; a null
				// list keeps the existing lines.
				ClearLines();
				foreach( ILabel label in labels)
				{
					AddLabel( label, pageBorder, spacing);
				}
			}
		}
		/// <summary>
		/// remove the label from the lines
		/// </summary>
		/// <param name="label"></param>
		/// <param name="spacing"></param>
		public void RemoveLabel( ILabel label, int spacing)
		{
			if( labelToLine.Contains( label))
			{
				Line line = (Line)labelToLine[label];
				labelToLine.Remove( label);

				// Collapses the line to zero height, then grows it again from the labels that
				// remain on it, so the removed label no longer counts toward its bottom.
				line.Bottom = line.Top;
				foreach( ILabel l in labelToLine.Keys)
				{
					if( labelToLine[l] == line)
						line.Insert( l.Position.Y, l.Position.Y + l.Height + spacing);
				}
			}
		}

		/// <summary>
		/// insert new empty line after curLine
		/// </summary>
		public void AddLine()
		{
			// Without a current line there is nothing to continue from, so no line is added.
			if( curLine != null)
			{
				// The new line starts one unit high at the current bottom, e.g. a current line
				// ending at 120 gives a new line from 120 to 121.
				Line line = new Line( curLine.Bottom, curLine.Bottom + 1);
				lines.Add( line);
				curLine = line;
			}
		}

		/// <summary>
		/// return the list of lines (lines are sorted by top)
		/// </summary>
		/// <returns></returns>
		public ArrayList GetLines()
		{
			// Returns the live list, not a copy; callers that change it change this manager's
			// state.
			return lines;
		}

		/// <summary>
		/// return the top of the current line.
		/// </summary>
		/// <returns></returns>
		public int GetCurTop( IPageBorder pageBorder)
		{
			if( curLine != null)
				return curLine.Top;
			// With no lines yet, the current line begins at the page border top.
			return pageBorder.Top;
		}

		/// <summary>
		/// return the bottom of the current line.
		/// </summary>
		/// <returns></returns>
		public int GetCurBottom(IPageBorder pageBorder)
		{
			if( curLine != null)
				return curLine.Bottom;
			// Also the border top, so an empty page has top equal to bottom.
			return pageBorder.Top;
		}

		/// <summary>
		/// clear all lines
		/// </summary>
		public void ClearLines()
		{
			lines.Clear();
			labelToLine.Clear();
			curLine = null;
		}

		/// <summary>
		/// sets the current line to the line associated with the label
		/// </summary>
		/// <param name="label"></param>
		public void SetCurLine( ILabel label)
		{
			if( labelToLine.Contains( label))
				curLine = (Line)labelToLine[label];
		}

		/// <summary>
		/// return a hashtable labelToLine>
		/// </summary>
		/// <returns></returns>
		public Hashtable GetLabelToLine()
		{
			return labelToLine;
		}


		/// <summary>
		/// makes this class implement the ISerializable interface
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)            
		{
			info.AddValue("lines", lines);
			info.AddValue("labelToLine", labelToLine);
			// These key names must match the ones read in the deserialization constructor.
			info.AddValue("curLine", curLine);
		}

		#endregion members

		#region constructor
		/// <summary>
		/// constructor for ISerializable interface
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public LineManager(SerializationInfo info, StreamingContext context)
		{
			// Each field is read on its own, so a stream that lacks one field still loads the
			// others with defaults.
			try
			{
				this.lines = info.GetValue("lines", typeof(System.Collections.ArrayList)) as ArrayList;
			}
			catch
			{
				lines = new ArrayList();
				Logger.Instance().Log( Logger.Severity.Debug, string.Format("LineManager: lines not found, initialising with empty ArrayList"));
			}
			
			try
			{
				this.labelToLine = info.GetValue("labelToLine", typeof(System.Collections.Hashtable)) as Hashtable;
			}
			catch
			{
				labelToLine = new Hashtable();
				Logger.Instance().Log( Logger.Severity.Debug, string.Format("LineManager: labelToLine not found, initialising with new Hashtable"));
			}
			
			try
			{
				this.curLine = info.GetValue("curLine", typeof(Galrano.Document.Line)) as Line;
			}
			catch
			{
				curLine = null;
				Logger.Instance().Log( Logger.Severity.Debug, string.Format("LineManager: curLine not found, initialising with null"));
			}

		}
		#endregion constructor
	}
}
