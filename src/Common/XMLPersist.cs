using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// Named values kept as child elements of one XML element. A value equal to its default is
	/// not written, and a name that is absent reads as its default.
	/// </summary>
	public class XMLPersist
	{
		private XmlElement _element;

		/// <summary>Keeps values under an element.</summary>
		public XMLPersist( XmlElement element )
		{
			_element = element;
		}

		#region Writing

		/// <summary>Writes a number unless it equals the default.</summary>
		public void AddValue( string name, double value, double defaultValue )
		{
			if ( value != defaultValue ) Write( name, value.ToString( "R", CultureInfo.InvariantCulture ) );
		}

		/// <summary>Writes a number unless it equals the default.</summary>
		public void AddValue( string name, float value, float defaultValue )
		{
			if ( value != defaultValue ) Write( name, value.ToString( "R", CultureInfo.InvariantCulture ) );
		}

		/// <summary>Writes a number unless it equals the default.</summary>
		public void AddValue( string name, int value, int defaultValue )
		{
			if ( value != defaultValue ) Write( name, value.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>Writes a flag unless it equals the default.</summary>
		public void AddValue( string name, bool value, bool defaultValue )
		{
			if ( value != defaultValue ) Write( name, value ? "true" : "false" );
		}

		/// <summary>Writes a colour unless it equals the default.</summary>
		public void AddValue( string name, Color value, Color defaultValue )
		{
			if ( value != defaultValue ) Write( name, Text( value ) );
		}

		/// <summary>Writes a rectangle unless it equals the default.</summary>
		public void AddValue( string name, RectangleF value, RectangleF defaultValue )
		{
			if ( value != defaultValue ) Write( name, new RectangleFF( value.X, value.Y, value.Width, value.Height ).ToString() );
		}

		/// <summary>Writes an enumeration member unless it equals the default.</summary>
		public void AddValue( string name, Enum value, Enum defaultValue )
		{
			if ( !value.Equals( defaultValue ) ) Write( name, value.ToString() );
		}

		/// <summary>Writes a string; null writes nothing.</summary>
		public void AddValue( string name, string value )
		{
			if ( value != null ) Write( name, value );
		}

		/// <summary>Writes a font; null writes nothing.</summary>
		public void AddValue( string name, Font value )
		{
			if ( value != null ) Write( name, Text( value ) );
		}

		/// <summary>Writes every child of a collection under one element, each through its own WriteXML.</summary>
		public void AddValue( string name, BaseCollection collection )
		{
			XmlElement list = Write( name, null );
			foreach ( BaseCollectionObject obj in collection )
			{
				XmlElement child = _element.OwnerDocument.CreateElement( "Item" );
				list.AppendChild( child );
				obj.Save( new XMLPersist( child ) );
			}
		}

		#endregion

		#region Reading

		/// <summary>Reads a number, or the default when it is absent.</summary>
		public void GetValue( string name, ref double value, double defaultValue )
		{
			string s = Read( name );
			value = s == null ? defaultValue : double.Parse( s, CultureInfo.InvariantCulture );
		}

		/// <summary>Reads a number, or the default when it is absent.</summary>
		public void GetValue( string name, ref float value, float defaultValue )
		{
			string s = Read( name );
			value = s == null ? defaultValue : float.Parse( s, CultureInfo.InvariantCulture );
		}

		/// <summary>Reads a number, or the default when it is absent.</summary>
		public void GetValue( string name, ref int value, int defaultValue )
		{
			string s = Read( name );
			value = s == null ? defaultValue : int.Parse( s, CultureInfo.InvariantCulture );
		}

		/// <summary>Reads a flag, or the default when it is absent.</summary>
		public void GetValue( string name, ref bool value, bool defaultValue )
		{
			string s = Read( name );
			value = s == null ? defaultValue : XmlConvert.ToBoolean( s );
		}

		/// <summary>Reads a colour, or the default when it is absent.</summary>
		public void GetValue( string name, ref Color value, Color defaultValue )
		{
			string s = Read( name );
			value = s == null ? defaultValue : (Color)TypeDescriptor.GetConverter( typeof(Color) ).ConvertFromInvariantString( s );
		}

		/// <summary>Reads a rectangle, or the default when it is absent.</summary>
		public void GetValue( string name, ref RectangleF value, RectangleF defaultValue )
		{
			string s = Read( name );
			value = s == null ? defaultValue : (RectangleF)(RectangleFF)new RectangleFFConverter().ConvertFromInvariantString( s );
		}

		/// <summary>Reads a member of current's enumeration, or the default when it is absent.</summary>
		public Enum GetValue( string name, Enum current, Enum defaultValue )
		{
			string s = Read( name );
			return s == null ? defaultValue : (Enum)Enum.Parse( current.GetType(), s );
		}

		/// <summary>Reads a string, or the default when it is absent.</summary>
		public void GetValue( string name, ref string value, string defaultValue )
		{
			string s = Read( name );
			value = s ?? defaultValue;
		}

		/// <summary>Reads a font, or the default when it is absent.</summary>
		public void GetValue( string name, ref Font value, Font defaultValue )
		{
			string s = Read( name );
			value = s == null ? defaultValue : (Font)TypeDescriptor.GetConverter( typeof(Font) ).ConvertFromInvariantString( s );
		}

		/// <summary>Empties a collection and rebuilds its children from what AddValue wrote: each is made by the collection and reads its own settings. An absent name leaves the collection as it is.</summary>
		public void GetValue( string name, BaseCollection collection )
		{
			XmlElement list = _element[name];
			if ( list == null )
				return;
			collection.Clear();
			foreach ( XmlNode node in list.ChildNodes )
			{
				XmlElement child = node as XmlElement;
				if ( child != null )
					((BaseCollectionObject)collection.NewChild()).Load( new XMLPersist( child ) );
			}
			collection.StaticUpdate();
		}

		#endregion

		#region Helpers

		private XmlElement Write( string name, string text )
		{
			XmlElement e = _element.OwnerDocument.CreateElement( name );
			if ( text != null )
				e.InnerText = text;
			_element.AppendChild( e );
			return e;
		}

		private string Read( string name )
		{
			XmlElement e = _element[name];
			return e == null ? null : e.InnerText;
		}

		private static string Text( object value )
		{
			return TypeDescriptor.GetConverter( value ).ConvertToInvariantString( value );
		}

		#endregion
	}
}
