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
			DesignSurface surface = CreateSurface();
			IDesignerHost host = (IDesignerHost)surface.GetService( typeof(IDesignerHost) );
			LGauge gauge = AddGauge( host );
			LinearScale scale = gauge.Scales[0];

			ComponentDesigner designer = CreateDesigner( gauge );
			Print( "AssociatedComponents of lGauge1", designer.AssociatedComponents );
			Drag( designer, true );
			Print( "AssociatedComponents of lGauge1 while it is dragged", designer.AssociatedComponents );
			Drag( designer, false );
			Print( "AssociatedComponents of lGauge1 after the drag", designer.AssociatedComponents );

			foreach ( object component in new object[] { gauge, scale, scale.Needles[0], scale.Bands[0], scale.Ticks[0] } )
				Console.Write( Code( Serialize( surface, component ) ) );
		}

		/// <summary>A form's design surface that names new components.</summary>
		internal static DesignSurface CreateSurface()
		{
			DesignSurface surface = new DesignSurface();
			((IServiceContainer)surface.GetService( typeof(IServiceContainer) )).AddService( typeof(INameCreationService), new NameCreation() );
			surface.BeginLoad( typeof(Form) );
			return surface;
		}

		/// <summary>Puts a gauge with a scale, a needle, a band, a tick set and a caption on the surface, with non-default and negative values.</summary>
		internal static LGauge AddGauge( IDesignerHost host )
		{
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
			return gauge;
		}

		/// <summary>The designer the surface made for the gauge, of the type the gauge names.</summary>
		internal static ComponentDesigner CreateDesigner( LGauge gauge )
		{
			return (ComponentDesigner)((IDesignerHost)gauge.Site.GetService( typeof(IDesignerHost) )).GetDesigner( gauge );
		}

		/// <summary>The statements the component's own serializer writes for it.</summary>
		internal static CodeStatementCollection Serialize( DesignSurface surface, object component )
		{
			// The framework's manager finds its CodeDom serializers through a provider named by an
			// attribute that Mono's manager does not read, so the host registers it.
			DesignerSerializationManager manager = new DesignerSerializationManager( surface );
			Type provider = typeof(CodeDomSerializer).Assembly.GetType( "System.ComponentModel.Design.Serialization.CodeDomSerializationProvider" );
			((IDesignerSerializationManager)manager).AddSerializationProvider( (IDesignerSerializationProvider)Activator.CreateInstance( provider, true ) );
			using ( manager.CreateSession() )
			{
				CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer( component.GetType(), typeof(CodeDomSerializer) );
				return (CodeStatementCollection)serializer.Serialize( manager, component );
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

		/// <summary>Begins or ends a drag of the designed control, as the surface does for the mouse.</summary>
		internal static void Drag( ComponentDesigner designer, bool begin )
		{
			MethodInfo method = designer.GetType().GetMethod( begin ? "OnMouseDragBegin" : "OnMouseDragEnd", BindingFlags.Instance | BindingFlags.NonPublic );
			method.Invoke( designer, begin ? new object[] { 10, 10 } : new object[] { false } );
			if ( begin )
				return;
			// Mono's ControlDesigner opens a transaction when a drag begins and leaves it open when
			// the drag ends; the host commits it, or its finalizer fails later.
			object host = designer.Component.Site.GetService( typeof(IDesignerHost) );
			Stack open = (Stack)host.GetType().GetField( "_transactions", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( host );
			while ( open.Count > 0 )
				((DesignerTransaction)open.Peek()).Commit();
		}

		private static void Print( string title, ICollection components )
		{
			Console.WriteLine( title + ":" );
			foreach ( IComponent c in components )
				Console.WriteLine( "  " + c.Site.Name + " (" + c.GetType().Name + " " + c + ")" );
		}

		/// <summary>C# for the statements a serializer returned.</summary>
		private static string Code( CodeStatementCollection statements )
		{
			StringWriter writer = new StringWriter();
			CSharpCodeProvider provider = new CSharpCodeProvider();
			foreach ( CodeStatement s in statements )
				provider.GenerateCodeFromStatement( s, writer, new CodeGeneratorOptions() );
			return writer.ToString();
		}
	}
}
