using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime;
using System.Runtime.Serialization;
using Leadtools;
using Leadtools.Annotations;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// An Annotations Object for rendering Date and Time
	/// </summary>
	public class AnnDatestampObject : AnnTextObject
	{
		/// <summary>
		/// Starts at DateTime.MinValue until a caller sets a real time.
		/// </summary>
		private DateTime _dateTime = new DateTime();
		/// <summary>
		/// Null until set; DateTime.ToString treats a null format like the general pattern.
		/// </summary>
		private string _format;
		private Font _defaultFont;
		
		/// <summary>
		/// Date and Time of the Annotation
		/// </summary>
		public DateTime DateTime
		{
			get { return _dateTime; }
			set { _dateTime = value; }
		}

		/// <summary>
		/// Date/Time format string. i.e., 'dd MM yyyy' produces '21 05 2003'. See MSDN for more DateTime.ToString("format string") info.
		/// </summary>
		public string Format
		{
			get { return _format; }
			set { _format = value; }
		}

		/// <summary>
		/// Default font to initialize for the Annotation.
		/// </summary>
		public Font DefaultFont
		{
			get { return _defaultFont; }
			set { _defaultFont = value; }
		}
	
		/// <summary>
		/// default constructor
		/// </summary>
		public AnnDatestampObject() : base() {}
		
		/// <summary>
		/// dummy, needed for copy/paste to work
		/// </summary>
		public AnnDatestampObject(SerializationInfo info, StreamingContext context) : base(info, context) {}
		
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="supportsPen"></param>
		/// <param name="supportsBrush"></param>
		/// <param name="supportsFont"></param>
		public AnnDatestampObject(bool supportsPen, bool supportsBrush, bool supportsFont) : base(supportsPen, supportsBrush, supportsFont) {}

		/// <summary>
		/// We must over ride create from the AnnObject.
		/// </summary>
		/// <returns></returns>
		protected override AnnObject Create()
		{
			// Must return this subclass so the annotation framework builds datestamp objects
			// rather than plain text objects.
			return new AnnDatestampObject();
		}

		/// <summary>
		/// we must over-ride clone of AnnObject, so that we know which class to associate with the clone.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// The base clone comes from Create, so the cast succeeds; the three fields above are
			// copied onto it here.
			AnnDatestampObject ob = base.Clone() as AnnDatestampObject;
			ob._dateTime = _dateTime;
			ob._format = _format;
			ob._defaultFont = _defaultFont;

			return (ob);
		}
	}
}
