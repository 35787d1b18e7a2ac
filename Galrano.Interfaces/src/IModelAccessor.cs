/*
 * Contract for reading and writing shape properties through plain methods: radius, source point,
 * position, mode, length, line width, size, text, colours, angle and font manager.
 * IModelToolBox.GetModelAccessor hands one out for any target object.
 */
namespace Galrano.Interfaces 
{
	using System.Drawing;

	public interface IModelAccessor
	{
		/// <summary>
		/// The name can only be set and the image can only be read, so neither can make a round
		/// trip through this interface.
		/// </summary>
		void SetName(string name);
        void SetRadius(int radius);
        void SetSrcPoint(Point point);
    	void SetPosition(int position);
		void SetMode(string mode);
		void SetLength(int length);
        void SetLineWidth(int width);
        void SetWidth(int width);
		void SetHeight(int height);
		void SetText(string text);
		void SetBackColor(Color color);
		void SetLineColor(Color color);
		void SetAngle(float angle);
		void SetFontManager(IFontManager fontMgr);
		int GetRadius();
        Point GetSrcPoint();
		int GetPosition();
		string GetMode();
		int GetLength();
        int GetLineWidth();
        int GetWidth();
		int GetHeight();
		string GetText();
		Color GetBackColor();
        Color GetLineColor();
        float GetAngle();
		Image GetImage();
		IFontManager GetFontManager();
	} 
}
