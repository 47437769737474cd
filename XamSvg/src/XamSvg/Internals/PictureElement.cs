/*
 * Gives each parse a new Android Picture for the base Renderer, and Finish ends that recording, so
 * Finish must follow Parse.
 */
using System.Threading;
using System.Xml;

namespace XamSvg.Internals
{
	internal class PictureElement : Renderer
	{
		public PictureElement() { }

		public override void Parse(XmlReader xmlReader, CancellationToken cancel)
		{
			picture = new Android.Graphics.Picture();
			base.Parse(xmlReader, cancel);
		}

		#region base overrides

		public override void Finish()
		{
			picture.EndRecording();
		}

		#endregion
	}
}
