/*
 * Holds imported page images together with their page size, orientation, quality and stretch
 * settings, and gathers them in a typed collection. FaxImportPage owns its image: Dispose releases
 * it and clears the field, so PageImage returns null afterwards. ImportPageCollection wraps
 * CollectionBase's untyped list with FaxImportPage-typed add, index, search and remove methods.
 * Its GetEnumerator returns a typed enumerator over that same list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// Holds the passed in image, also knows how big it is and if it's in Letter, Legal or A4 size mode.
	/// </summary>
	internal class FaxImportPage : IDisposable
	{
		private Image _pageImage;
		
		public FaxImportPage(Image pageImage)
		{
			_pageImage = pageImage;
		}

		/// <summary>
		/// PageImage
		/// </summary>
		public Image PageImage
		{
			get {return _pageImage;}
		}

		private PageSize _pageSize;
		internal PageSize PageSize
		{
			get { return _pageSize; }
			set { _pageSize = value; }
		}

		private Orientation _imageOrientation;
		internal Orientation Orientation
		{
			get { return _imageOrientation; }
			set { _imageOrientation = value; }
		}

		private ImageQuality _imageQuality;
		internal ImageQuality ImageQuality
		{
			get { return _imageQuality; }
			set { _imageQuality = value; }
		}


		private StretchOption _stretchOption;
		internal StretchOption StretchOption
		{
			get { return _stretchOption; }
			set { _stretchOption = value; }
		}

		/// <summary>
		/// Disposes the image handed to the constructor, so callers must stop using that image
		/// after this; because the field is cleared, a second call does nothing.
		/// </summary>
		public void Dispose()
		{
			if (_pageImage != null)
			{
				_pageImage.Dispose();
				_pageImage = null;
			}
		}
	}

	/// <summary>
	/// A collection of ImportPage's
	/// </summary>
	[Serializable()]
	internal class ImportPageCollection: System.Collections.CollectionBase
	{

		public ImportPageCollection()
		{
		}
		
		/// <summary>
		/// Copies page references, not the pages themselves, so both collections share the same
		/// FaxImportPage objects and disposing a page in one affects the other.
		/// </summary>
		public ImportPageCollection(ImportPageCollection value)
		{
			this.AddRange(value);
		}
		
		public ImportPageCollection(FaxImportPage[] value)
		{
			this.AddRange(value);
		}

		public FaxImportPage this[int index]
		{
			get {return ((FaxImportPage)(List[index]));}
			set {List[index] = value;}
		}

		public int Add(FaxImportPage value)
		{
			return(List.Add(value));
		}

		public void AddRange(FaxImportPage[] value)
		{	
			// A null array throws when its Length is read; pages are appended in array order.
			for (int i = 0; i < value.Length; i++) 
			{
				this.Add(value[i]);
			}
		}

		public void AddRange(ImportPageCollection value)
		{	
			for (int i = 0; i < value.Count; i++) 
			{
				this.Add(value[i]);
			}
		}

		public bool Contains(FaxImportPage value)
		{
			return List.Contains(value);
		}

		public void CopyTo(FaxImportPage[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf(FaxImportPage value)
		{
			return List.IndexOf(value);
		}
		
		public void Insert(int index, FaxImportPage value)
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// Wraps the list's own enumerator, with Current cast to FaxImportPage. Because
		/// GetEnumerator below is public and returns this type, foreach over the collection gets
		/// typed pages without a cast.
		/// </summary>
		public class AddresseeEnumerator : System.Collections.IEnumerator
		{
			System.Collections.IEnumerator baseEnumerator;
			System.Collections.IEnumerable temp;
		
			public AddresseeEnumerator(ImportPageCollection mappings)
			{
				this.temp = mappings;
				this.baseEnumerator = temp.GetEnumerator();
			}

			public FaxImportPage Current
			{
				get
				{
					return (FaxImportPage)(this.baseEnumerator.Current);
				}
			}

			object System.Collections.IEnumerator.Current
			{
				get
				{
					return baseEnumerator.Current;
				}
			}

			public bool MoveNext()
			{
				return baseEnumerator.MoveNext();
			}
			
			bool System.Collections.IEnumerator.MoveNext()
			{
				return baseEnumerator.MoveNext();
			}

			public void Reset()
			{
				baseEnumerator.Reset();
			}

			void System.Collections.IEnumerator.Reset()
			{
				baseEnumerator.Reset();
			}
		}

		public AddresseeEnumerator GetEnumerator()
		{
			return new AddresseeEnumerator(this);
		}
 
		public void Remove(FaxImportPage value)
		{
			List.Remove(value);
		}
	}
}
