/*
 * Reads and writes properties by name, through reflection, on whatever object was set as the
 * target, with one typed getter and setter pair per known name. Every setter funnels into
 * SetProperty and every getter into GetProperty, and both look up a public property on the
 * target's runtime type and call its accessor. A missing target, property or accessor, or a
 * mismatched value type, does nothing on set and gives null on get. The typed getters turn that
 * null into 0, an empty string, Point(0,0), Color.Empty, 0.0 or a new FontManager. SetTargetObject
 * must be called first.
 */
using System;
using System.Reflection;
using System.Drawing;
using Galrano.Interfaces;
using Galrano.Utils;


namespace Galrano.Model
{
	/// <summary>
	/// ModelAccessor gets / sets arbitrary properties of a target object by reflection.
	/// The key string 'XXX' must correspond to a public property 'XXX' of the target object,
	/// whose get / set accessors are invoked.
	/// </summary>
	public class ModelAccessor : IModelAccessor
	{
		private const string keyName = "Name";
		private const string keyLineWidth = "LineWidth";
		private const string keyLength = "Length";
		private const string keyWidth = "Width";
		private const string keyHeight = "Height";
		private const string keyRadius = "Radius";
		private const string keySrcPoint = "SrcPoint";
		private const string keyPosition = "Position";
		/// <summary>
		/// The key is the property name looked up, so the target must expose a property named Img.
		/// </summary>
		private const string keyImage = "Img";
		private const string keyMode = "Mode";
		private const string keyText = "Text";
		private const string keyFontMgr = "FontMgr";
		private const string keyBackColor = "BackColor";
		private const string keyLineColor = "LineColor";
		private const string keyAngle = "Angle";

		/// <summary>
		/// One target at a time; every later call works on it until SetTargetObject replaces it.
		/// </summary>
		private object targetObj = null;

		public ModelAccessor(){}

		// Properties
		public void SetTargetObject( object targetObj )
		{
			this.targetObj = targetObj;
		}

		public void SetName( string name )
		{ 
			SetProperty( ModelAccessor.keyName, name ); 
		}
		public string GetName()
		{ 
			// Convert.ToString turns null into an empty string, so a missing Name reads as "".
			return Convert.ToString( GetProperty( ModelAccessor.keyName ) ); 
		}

		public void SetRadius( int radius )
		{ 
			SetProperty( ModelAccessor.keyRadius, radius ); 
		}
		public int GetRadius()
		{ 
			// Convert.ToInt32 of null gives 0, so a missing integer property reads as 0; the other
			// integer getters behave the same.
			return Convert.ToInt32( GetProperty( ModelAccessor.keyRadius ) ); 
		}

		public void SetSrcPoint( Point point )
		{ 
			SetProperty( ModelAccessor.keySrcPoint, point ); 
		}
		public Point GetSrcPoint() 
		{ 
			object retVal = GetProperty( ModelAccessor.keySrcPoint ); 
			if( null != retVal )
			{
				// The unboxing cast requires the property to return a Point exactly.
				return (Point)retVal;		
			}
			else
			{
				return new Point( 0, 0 );
			}
		}

		public void SetPosition( int position )
		{ 
			SetProperty( ModelAccessor.keyPosition, position ); 
		}
		public int GetPosition() 
		{ 
			return Convert.ToInt32( GetProperty( ModelAccessor.keyPosition ) ); 
		}

		public void SetMode( string mode )
		{ 
			SetProperty( ModelAccessor.keyMode, mode ); 
		}
		public string GetMode()
		{ 
			return Convert.ToString( GetProperty( ModelAccessor.keyMode ) ); 
		}

		public Image GetImage()
		{ 
			object retVal = GetProperty( ModelAccessor.keyImage );
			if( null != retVal )
			{
				return (Image)retVal;		
			}
			return null;
		}

		public void SetLength( int length )
		{ 
			SetProperty( ModelAccessor.keyLength, length ); 
		}
		public int GetLength()
		{ 
			return Convert.ToInt32( GetProperty( ModelAccessor.keyLength ) ); 
		}

		public void SetLineWidth( int lineWidth ) 
		{ 
			SetProperty( ModelAccessor.keyLineWidth, lineWidth ); 
		}
		public int GetLineWidth()
		{ 
			return Convert.ToInt32( GetProperty( ModelAccessor.keyLineWidth ) ); 
		}

		public void SetWidth( int width )
		{ 
			SetProperty( ModelAccessor.keyWidth, width ); 
		}
		public int GetWidth()
		{ 
			return Convert.ToInt32( GetProperty( ModelAccessor.keyWidth ) ); 
		}

		public void SetHeight( int height )
		{
			SetProperty( ModelAccessor.keyHeight, height ); 
		}
		public int GetHeight()
		{ 
			return Convert.ToInt32( GetProperty( ModelAccessor.keyHeight ) ); 
		}

		public void SetText( string text )
		{ 
			SetProperty( ModelAccessor.keyText, text ); 
		}
		public string GetText()
		{ 
			return Convert.ToString( GetProperty( ModelAccessor.keyText ) ); 
		}

		public void SetBackColor( Color color )
		{ 
			SetProperty( ModelAccessor.keyBackColor, color ); 
		}
		public Color GetBackColor()
		{ 
			object colObj = GetProperty( ModelAccessor.keyBackColor ); 
			if( null != colObj )
			{
				return (Color)colObj;	
			}
			return Color.Empty;
		}

		public void SetLineColor( Color color )
		{ 
			SetProperty( ModelAccessor.keyLineColor, color ); 
		}
		public Color GetLineColor()
		{ 
			object colObj = GetProperty( ModelAccessor.keyLineColor );	
			if( null != colObj )
			{
				return (Color)colObj;	
			}
			return Color.Empty;
		}

		public float GetAngle()
		{ 
			object inObj = GetProperty( ModelAccessor.keyAngle );
			if( null != inObj )
			{
				// The unboxing cast requires a float exactly; a property returning a boxed double
				// or int would throw here.
				return (float)inObj; 
			}
			return 0.0F;
		}

		public void SetAngle( float angle )
		{ 
			SetProperty( ModelAccessor.keyAngle, angle ); 
		}

		public void SetFontManager( IFontManager fontMgr )
		{
			SetProperty( ModelAccessor.keyFontMgr, fontMgr );
		}

		public IFontManager GetFontManager()
		{
			object fontObj = GetProperty( ModelAccessor.keyFontMgr );
			if( null != fontObj )
			{
				return (IFontManager)fontObj;
			}
			else
			{
				// The new FontManager is not attached to the target; changes to it are lost unless
				// it is passed to SetFontManager.
				return new FontManager();
			}
		}

		// Reflection
		public void SetProperty( string key, object theValue )
		{
			MethodInfo theMethod = GetMethod( key, false );
			if( null != theMethod )
			{
				object[] args = new object[ 1 ];
				// A null value is never written, so a property cannot be cleared through this
				// method.
				if( null != theValue )
				{
					args[ 0 ] = theValue;
					ParameterInfo[] paraI = theMethod.GetParameters();
					// Type compatibility
					Type type = theValue.GetType();
					// The runtime type must equal the parameter type exactly. An int passed for a
					// float property, or a derived type passed for an interface-typed property, is
					// skipped without any message.
					if( type == paraI[ 0 ].ParameterType )
					{
						theMethod.Invoke(targetObj, args);
					}
				}
			}
		}
		
		public object GetProperty( string key )
		{
			MethodInfo theMethod = GetMethod( key, true );
			if( null != theMethod )
			{
				// A getter takes no arguments, hence null; an exception thrown inside it reaches
				// the caller wrapped in a TargetInvocationException.
				return theMethod.Invoke( targetObj, null );
			}
			return null;
		}

		// looks up the get / set accessor of the property named by key on the target object
		private MethodInfo GetMethod( string key, bool bGet )
		{
			if( null != targetObj && null != key )
			{
				System.Type type = targetObj.GetType();
				// Type.GetProperty with only a name finds public properties, declared or
				// inherited.
				PropertyInfo propertyInfo = type.GetProperty( key );
				if( null != propertyInfo )
				{
					if( bGet )
					{
						return propertyInfo.GetGetMethod();
					}
					else
		 			{
						// GetSetMethod returns null for a read-only property or a non-public
						// setter, and SetProperty then does nothing.
						return propertyInfo.GetSetMethod();
					}
				}
				else
				{
					// Only a missing property is logged; a null target or key returns null
					// silently.
					Logger.Instance().Log( Logger.Severity.Warning, string.Format( "Property '{0}' not found in '{1}'!" , key, Convert.ToString( targetObj ) ) );
				}
			}
			return null;
		}
	} // class ModelAccessor
}
