/*
 * Wraps a graphics-state snapshot, built from the given one, together with its font, and exposes
 * that snapshot's fill, stroke, transparency and clip. The hash is computed once, in the public
 * constructor.
 */
using System;
using System.Windows.Media;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Internal
{	
	internal class Style : HashableObject
	{
		protected Font mFont;
		protected GraphicsStack.Snapshot mGraphicsStack;
		
		#region Constructors
		/// <summary>
		/// Lets subclasses build a style without a snapshot or a hash.
		/// </summary>
		protected Style() {}

		public Style(GraphicsStack.Snapshot snapshot)
		{
			mGraphicsStack = new GraphicsStack.Snapshot(snapshot);
			mFont = snapshot.Font;
			
			CreateHash();
		}
		#endregion

		#region Properties
		public Font Font
		{
			get { return mFont; }
		}

		public GraphicsStack.Snapshot GraphicsStack
		{
			get { return mGraphicsStack; }
		}

		public System.Windows.Media.Color Fill
		{
			get { return this.GraphicsStack.Fill.Color; }
		}

		public ABCpdf12.Exporters.Color.TransparencyInfo Transparency
		{
			get { return this.GraphicsStack.Fill.TransparencyInfo; }
		}

		public System.Windows.Media.Color Stroke
		{
			get { return this.GraphicsStack.Stroke.Color; }
		}

		public ProxyObjects.GeometryProxy Clip
		{
			// Returns the stack's clip, or null when there is none.
			get { return (this.GraphicsStack.Clip == null) ? null : this.GraphicsStack.Clip; }
		}
		#endregion

		public override string ToString()
		{
			// A missing font shows as an empty name before the pen text.
			return String.Format("FONT:{0} PEN:[{1}]", (mFont == null) ? string.Empty : mFont.FullName, this.mGraphicsStack.ToString());
		}
	}
}
