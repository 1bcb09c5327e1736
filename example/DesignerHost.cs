using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GALDALOR.Instruments.LGauge;
using Microsoft.CSharp;

namespace LGaugeExample
{
	/// <summary>
	/// The part of a Windows Forms design host that the gauge's design-time code needs, done with
	/// the framework's DesignSurface and DesignerSerializationManager: it puts a gauge on a form,
	/// makes the gauge's designer, lists its associated components and prints the code the
	/// serializers write.
	/// </summary>
	internal static class DesignerHost
	{
		public static void Run()
		{
			// The gauge's designer has a private constructor, which Mono's DesignerHost cannot call:
			// the surface gets a plain ControlDesigner and the host below makes LGaugeDesigner.
			DesignerAttribute attribute = (DesignerAttribute)TypeDescriptor.GetAttributes( typeof(LGauge) )[typeof(DesignerAttribute)];
			TypeDescriptor.AddAttributes( typeof(LGauge), new DesignerAttribute( typeof(System.Windows.Forms.Design.ControlDesigner) ) );
			// The surface is left undisposed: disposing it leaves Mono's load transaction to a
			// finalizer that fails at exit.
			DesignSurface surface = new DesignSurface();
			((IServiceContainer)surface.GetService( typeof(IServiceContainer) )).AddService( typeof(INameCreationService), new NameCreation() );
			surface.BeginLoad( typeof(Form) );
			IDesignerHost host = (IDesignerHost)surface.GetService( typeof(IDesignerHost) );
			LGauge gauge = new LGauge();
			host.Container.Add( gauge, "lGauge1" );
			LinearScale scale = gauge.Scales.Create();
			scale.MinValue = -20;
			LinearNeedle needle = scale.Needles.Create();
			needle.Inner = 0.2f;
			needle.Outer = 0.9f;
			needle.Width = 0.1f;
			needle.Value = -7.5;
			Band band = scale.Bands.Create();
			band.StartValue = -15;
			band.StopValue = 5;
			band.Inner = 0.3f;
			band.Outer = 0.6f;
			LinearTick tick = scale.Ticks.Create();
			tick.AutoTick = false;
			tick.StartValue = -20;
			tick.StopValue = 10;
			tick.Inner = 0.25f;
			tick.Width = 0.05f;
			gauge.Captions.Create().Text = "Designed";

			// The designer's constructor is private: the host makes it by reflection.
			Type designerType = Type.GetType( attribute.DesignerTypeName );
			IDesigner designer = (IDesigner)Activator.CreateInstance( designerType, true );
			designer.Initialize( gauge );
			ComponentDesigner cd = (ComponentDesigner)designer;
			Print( "AssociatedComponents", cd.AssociatedComponents );
			Invoke( designer, "OnMouseDragBegin", 10, 10 );
			Print( "AssociatedComponents while dragging", cd.AssociatedComponents );
			Invoke( designer, "OnMouseDragEnd", false );
			Print( "AssociatedComponents after the drag", cd.AssociatedComponents );

			// The framework's manager finds its CodeDom serializers through a provider named by an
			// attribute that Mono's manager does not read, so the host registers it.
			DesignerSerializationManager manager = new DesignerSerializationManager( surface );
			Type provider = typeof(CodeDomSerializer).Assembly.GetType( "System.ComponentModel.Design.Serialization.CodeDomSerializationProvider" );
			((IDesignerSerializationManager)manager).AddSerializationProvider( (IDesignerSerializationProvider)Activator.CreateInstance( provider, true ) );
			using ( manager.CreateSession() )
			{
				foreach ( object component in new object[] { gauge, needle, band, tick } )
				{
					CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer( component.GetType(), typeof(CodeDomSerializer) );
					Console.WriteLine( "// " + serializer.GetType().Name + " writes for " + ((IDesignerSerializationManager)manager).GetName( component ) + ":" );
					Console.Write( Code( serializer.Serialize( manager, component ) ) );
				}
			}
		}

		/// <summary>Names components as a designer does: the type's name with a lower-case first letter and a number.</summary>
		private class NameCreation : INameCreationService
		{
			public string CreateName( IContainer container, Type dataType )
			{
				string stem = char.ToLowerInvariant( dataType.Name[0] ) + dataType.Name.Substring( 1 );
				for ( int i = 1; ; i++ )
					if ( container == null || container.Components[stem + i] == null )
						return stem + i;
			}

			public bool IsValidName( string name )
			{
				return !string.IsNullOrEmpty( name );
			}

			public void ValidateName( string name )
			{
				if ( !IsValidName( name ) )
					throw new ArgumentException( "A component needs a name." );
			}
		}

		private static void Invoke( object target, string method, params object[] args )
		{
			target.GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( target, args );
		}

		private static void Print( string title, ICollection components )
		{
			Console.WriteLine( title + ":" );
			foreach ( object c in components )
				Console.WriteLine( "  " + c.GetType().Name + " " + c );
		}

		/// <summary>C# for the statements a serializer returned.</summary>
		private static string Code( object code )
		{
			StringWriter writer = new StringWriter();
			CSharpCodeProvider provider = new CSharpCodeProvider();
			CodeStatementCollection statements = code as CodeStatementCollection;
			if ( statements != null )
				foreach ( CodeStatement s in statements )
					provider.GenerateCodeFromStatement( s, writer, new CodeGeneratorOptions() );
			return writer.ToString();
		}
	}
}
