/*
 * Reads and writes named public properties of any target object through reflection, with typed
 * wrappers for width, height, text, font manager and line colour. SetProperty and GetProperty both
 * resolve the property by name on the target's runtime type through GetMethod; when nothing is
 * found, a set does nothing and a get returns null, which each wrapper turns into its own fallback
 * value. A set goes through only for a non-null value whose runtime type equals the setter's
 * parameter type, and then, except for the font manager, raises a change on the manager's current
 * document. The target must be supplied through SetTargetObject before any call has an effect.
 */
using System;
using System.Drawing;
using System.Reflection;
using Galrano.Interfaces;
using Galrano.Utils;


namespace Galrano.Document
{
    public class DocumentAccessor : IDocumentAccessor
    {
        #region Const. Declaration
        private const string  keyWidth = "Width";
        private const string  keyHeight = "Height";
        private const string  keyText = "Text";
        private const string  keyFontMgr = "FontMgr";
        private const string  keyLineColor = "LineColor";
        #endregion

        /// <summary>
        /// While this is null every lookup fails quietly: gets return null and sets do nothing.
        /// </summary>
        private object targetObj;

        public DocumentAccessor()
        {
            this.targetObj = null;
        }

        public void SetTargetObject(object targetObj)
        {
            this.targetObj = targetObj;
        }

        public void SetText(string text)
        {
            this.SetProperty(keyText, text);
        }

        public void SetWidth(int width)
        {
            this.SetProperty(keyWidth, width);
        }

        public void SetHeight(int height)
        {
            this.SetProperty(keyHeight, height);
        }

        public void SetFontManager(IFontManager fontMgr)
        {
            this.SetProperty(keyFontMgr, fontMgr);
        }

        public void SetLineColor(Color lineColor)
        {
            this.SetProperty(keyLineColor, lineColor);
        }

        public string GetText()
        {
            return Convert.ToString(this.GetProperty(keyText));
        }

        public int GetWidth()
        {
            // Convert.ToInt32 turns a null result into 0, so a missing property reads as width 0.
            return Convert.ToInt32(this.GetProperty(keyWidth));
        }

        public int GetHeight()
        {
            return Convert.ToInt32(this.GetProperty(keyHeight));
        }

        public IFontManager GetFontManager()
        {
            object obj = this.GetProperty(keyFontMgr);
            if(null != obj)
            {
                return (IFontManager) obj;
            }
            // A missing or null font manager yields a new FontManager instead of null.
            return new FontManager();
        }

        public Color GetLineColor()
        {
            object obj = this.GetProperty(keyLineColor);
            if(null != obj)
            {
                return (Color) obj;
            }
            // Color.Empty stands for a missing or null colour.
            return Color.Empty;
        }

        public void SetProperty(
            string key, 
            object theValue )
        {
            MethodInfo methodInfo = this.GetMethod(key, false);
            if(null != methodInfo)
            {
                object[] args = new Object[1]; 
                // A null value is never written, so a property cannot be cleared through this
                // method.
                if (null != theValue)
                {
                    args[0] = theValue;
                    ParameterInfo[] parmInfo = methodInfo.GetParameters();
                    // The match must be exact: an int value for a long property, or a subclass
                    // instance for a base-typed parameter, is skipped without logging.
                    if(theValue.GetType() == parmInfo[0].ParameterType)
                    {
                        methodInfo.Invoke(targetObj, args);
                        if(keyFontMgr != key)
                        {
                            // Raises the change on the document DocumentManager holds, not on any
                            // document tied to the target.
                            DocumentManager.Instance().GetDocument().FireDocumentChangedEvent();
                        }
                    }
                }
            }
        }

        public object GetProperty(string key)
        {
            MethodInfo methodInfo = this.GetMethod(key, true);
            if(null != methodInfo)
            {
                return methodInfo.Invoke(targetObj, null); 
            }
            return null;
        }

        private MethodInfo GetMethod(string key, bool bGet)
        {
            if(null != this.targetObj && null != key)
            {
                Type objType = this.targetObj.GetType();
                // Type.GetProperty matches the name case-sensitively among public properties;
                // GetGetMethod and GetSetMethod return null when the accessor is not public, and
                // that case is not logged.
                PropertyInfo propInfo = objType.GetProperty(key);
                if(null != propInfo)
                {
                    if(true == bGet)
                    {
                        return propInfo.GetGetMethod();
                    }
                    else
                    {
                        return propInfo.GetSetMethod();
                    }
                }
                else
                {
                    Logger.Instance().Log(Logger.Severity.Warning, 
                        string.Format("Property '{0}' not found in '{1}'!", key, Convert.ToString(this.targetObj)));
                }
            }
            return null;
        }
    }
}
