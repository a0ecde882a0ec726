namespace Zalvevik.PIM
{
	using System;

	/// <summary>
	/// Keeps appointments in insertion order and forwards each item's property changes through
	/// ItemPropertyChanged, so listeners need not subscribe to every item.
	/// </summary>
	public class zalvevikAppointmentCollection : CollectionBaseEvents
	{
		private zalvevikAppointmentCollectionChange CollectionChanged;
		private zalvevikAppointmentItem.PropChangeHandler mHandler; // Event Handler

		public zalvevikAppointmentCollection( )
		{
			CollectionChanged = null;
			mHandler = null;
		}

		public int Add( zalvevikAppointmentItem obj )
		{
			return this.List.Add( obj );;
		}

		public void Insert( int nIndex, zalvevikAppointmentItem obj )
		{
			this.List.Insert( nIndex, obj );
		}

		public void Remove( zalvevikAppointmentItem obj )
		{
			this.List.Remove( obj );
		}

		public zalvevikAppointmentItem this[ int nIndex ]
		{
			get
			{
				return( ( zalvevikAppointmentItem )( List[ nIndex ] ) );
			}
			set
			{
				List[ nIndex ] = value;

				// Only a set through this indexer raises Changed; Add, Insert and Remove do not.
				if ( CollectionChanged != null )
				{
					CollectionChanged( nIndex, value );
				}
			}
		}

		public int IndexOf( zalvevikAppointmentItem obj )
		{
			return( this.List.IndexOf( obj ) );
		}

		/// <summary>
		/// Returns the first appointment whose Start and End both equal dtDate, so it only matches
		/// items with zero duration at that exact instant. Returns null when none match or the list
		/// is empty.
		/// </summary>
		public zalvevikAppointmentItem GetAppointment( System.DateTime dtDate )
		{
			zalvevikAppointmentItem objApp = null;
			int nSize, nIndex;

			nSize = this.Count;
			nIndex = 0;

			while ( ( nIndex < nSize ) && ( objApp == null ) )
			{
				if ( ( this[ nIndex ].Start == dtDate ) && ( dtDate == this[ nIndex ].End ) )
				{
					objApp = this[ nIndex ];
				}
				++nIndex;
			}
			return objApp;
		}


		#region SORTING

		/// <summary>
		/// Sorts this entire collection based upon the compare function. 
		/// The Compare function is passed the two zalvevikAppointment items to compare.
		/// </summary>
		public virtual void Sort( System.Collections.IComparer comparer )
		{
			// Sort on an empty or one-item list still reaches Quicksort with nTo of -1 or 0, which
			// returns at once.
			if ( comparer == null )
				throw new System.Exception( "Invalid comparer object" );
			Quicksort( 0, Count - 1, comparer );
		}

		/// <summary>
		/// Sorts the inclusive range nFrom..nTo in place by swapping neighbours, so equal items
		/// keep their relative order within the range.
		/// </summary>
		void InsertSort( int nFrom, int nTo, System.Collections.IComparer comparer )
		{
			for ( int i = nFrom + 1; i <= nTo; ++i )
			{
				// Insert item i into the already sorted 1..i - 1
				// This means that it must be inserted int such a position, that sequence is maintained
				// The easiest way to do this is simply to move item down in the list as long as it's less than
				// the previous item in the list.
				for ( int j = i; j > nFrom && comparer.Compare( List[ j - 1 ], List[ j ] ) > 0; --j )
					Swap( j, j - 1 );
			}
		}

		/// <summary>
		/// The loop sorts nFrom..nTo inclusive. Recursing only into the smaller side and looping on
		/// the larger keeps recursion depth near log2 of the count, even on bad pivots.
		/// </summary>
		void Quicksort( int nFrom, int nTo, System.Collections.IComparer comparer )
		{
			while ( nFrom < nTo )
			{
				// Optimizing note: The overhead associated with quick sort is only warranted
				// when the array is larger than a certain size. This size is argued about for
				// many years, but the general recommended size is from 10 - 12 items.
				// All this algorithm does is recures down into the quick sort until its size 
				// becomes falls below 12. Then it calls an insertion sort to sort out the
				// rest of the items.
				if ( nTo - nFrom <= 12 )
				{
					InsertSort( nFrom, nTo, comparer );
					return;
				}

				// Partition this set
				int m = Partition( nFrom, nTo, comparer );

				// Sort the smallest partition to minimize stack requirements
				if ( m - nFrom <= nTo - m )
				{
					Quicksort( nFrom, m - 1, comparer );
					// Position m already holds its final item, so both sides exclude it.
					nFrom = m + 1;
				}
				else
				{
					Quicksort( m + 1, nTo, comparer );
					nTo = m - 1;
				}
			}
		}

		/// <summary>
		/// Returns the final index of the pivot. Items left of it compare no greater than the pivot
		/// and items right of it no less.
		/// </summary>
		int Partition( int nFrom, int nTo, System.Collections.IComparer comparer )
		{
			int nLeft, nRight;
			// For example, nFrom 10 and nTo 30 give a middle of 20. Taking the middle item avoids
			// the worst case on input that is already sorted.
			int nMiddle = ( nFrom + nTo ) >> 1; // Same as (nFrom + nTo) / 2
			object rDivider = List[ nMiddle ];
			// The pivot is kept at nFrom during the scan, so the closing swap with nRight puts it
			// back in place.
			Swap( nMiddle, nFrom );

			nLeft = nFrom + 1; // nFrom now holds the divider, so leave it alone.
			nRight = nTo;

			while ( true )
			{
				// Starting from the left edge, locate the first row that's larger than or equal to the divider.
				// This row should be on the right half of the partition, but we don't know that yet, therefore
				// the need to keep track with pointers
				while ( ( nLeft < nRight ) && ( comparer.Compare( List[ nLeft ], rDivider ) < 0 ) )
					++nLeft;

				// Starting from the right edge, locate the first that's less than or equal to the divider.
				// This row should be on the left half of the partition.
				while ( ( nRight >= nLeft ) && ( comparer.Compare( List[ nRight ], rDivider ) > 0 ) )
					--nRight;

				// Have the two nPointers met?
				if ( nLeft >= nRight )
					break; // if so, we are done, and don't need to do the swap

				// Swap the two that were just found
				Swap( nLeft, nRight );
				--nRight; ++nLeft; // And make sure not to include this value again
			}

			// Insert the partition element in it's proper place
			Swap( nFrom, nRight );
			return nRight;
		}

		void Swap( int nRow1, int nRow2 )
		{
			// Null op, so save some time and just do nothing.
			if ( nRow1 == nRow2 ) return;

			object rTemp = List[ nRow1 ];
			List[ nRow1 ] = List[ nRow2 ];
			List[ nRow2 ] = rTemp;
		}

		#endregion

		#region XML

		/// <summary>
		/// Builds the whole document in memory by joining each item's XMLString in list order under
		/// a root element with a version element of 1.
		/// </summary>
		[System.ComponentModel.Description( "Returns the appointment collection based on an XML format." )]
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Bindable( false )]
		[System.ComponentModel.Localizable( true )]
		[System.ComponentModel.Browsable( false )]
		public string XMLString( )
		{
			int i;
			string strXML;
			// The declaration names utf-8, matching how WriteXMLFile writes these characters.
			strXML = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
			strXML = strXML + "<zalvevikAppointmentItemXML>\r\n";
			strXML = strXML + "<VER>1</VER>\r\n";

			int nSize = List.Count;
			for ( i = 0; i < nSize; ++i )
			{
				zalvevikAppointmentItem objApp = ( zalvevikAppointmentItem )( List[ i ] );
				strXML += objApp.XMLString;
			}
			strXML = strXML + "</zalvevikAppointmentItemXML>";

			return( strXML );
		}

		/// <summary>
		/// Returns false only for an empty name; other file errors surface as exceptions.
		/// </summary>
		public bool WriteXMLFile( string strFileName )
		{
			bool bAnswer = false;
			if ( strFileName.Length > 0 )
			{
				byte[ ] b;

				// Add the default .xml extension if the user didn't specify one
				// at the end of the file.
				if ( strFileName.IndexOf( "." ) == -1 ) strFileName += ".xml";

				// Check to see if the file already exists, if so delete it.
				if ( System.IO.File.Exists( strFileName ) == true )
				{
					System.IO.File.Delete( strFileName );
				}

				string str = this.XMLString( );
				using ( System.IO.FileStream s = System.IO.File.Create( strFileName ) )
				{
					// The true argument makes GetBytes return only the text; the byte order mark
					// comes from GetPreamble, which is not called here, so the file has no BOM.
					b = new System.Text.UTF8Encoding( true ).GetBytes( str );
					s.Write( b, 0, b.Length );
					s.Close( );
				}
				bAnswer = true;
			}
			return( bAnswer );
		}
		#endregion

		#region EVENTS
		public event zalvevikAppointmentCollectionChange Changed
		{
			// Synchronized locks on the instance, so concurrent add and remove cannot lose a
			// handler.
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			add { CollectionChanged += value; }
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			remove { CollectionChanged -= value; }
		}

		public event zalvevikAppointmentItem.PropChangeHandler ItemPropertyChanged
		{
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			add { mHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			remove { mHandler -= value; }
		}
		#endregion

		#region PROTECTED FUNCTIONS

		protected virtual void OnItemPropertyChanged( zalvevikAppointmentItem item, zalvevikAppointmentItem.Property prop )
		{
			if ( mHandler != null ) mHandler( item, prop );
		}

		/// <summary>
		/// Every inserted item is hooked up so its changes reach ItemPropertyChanged; each removal
		/// path below unhooks it again so removed items do not keep calling this collection.
		/// </summary>
		protected override void OnInsertComplete( int index, object value )
		{
			( ( zalvevikAppointmentItem )( value ) ).PropertyChanged += new zalvevikAppointmentItem.PropChangeHandler( OnItemPropertyChanged );

			base.OnInsertComplete( index, value );
		}

		protected override void OnRemoveComplete( int index, object value )
		{
			( ( zalvevikAppointmentItem )( value ) ).PropertyChanged -= new zalvevikAppointmentItem.PropChangeHandler( OnItemPropertyChanged );

			base.OnRemoveComplete( index, value );
		}

		/// <summary>
		/// Unhooking has to happen here, before the base clears the list, because afterwards the
		/// items can no longer be reached.
		/// </summary>
		protected override void OnClear( )
		{
			foreach ( object obj in List )
			{
				( ( zalvevikAppointmentItem )( obj ) ).PropertyChanged -= new zalvevikAppointmentItem.PropChangeHandler( OnItemPropertyChanged );
			}

			base.OnClear( );
		}

		/// <summary>
		/// A replaced item is unhooked and the new one hooked, so only items currently in the list
		/// forward their changes.
		/// </summary>
		protected override void OnSetComplete( int index, object oldValue, object newValue )
		{
			( ( zalvevikAppointmentItem )( oldValue ) ).PropertyChanged -= new zalvevikAppointmentItem.PropChangeHandler( OnItemPropertyChanged );
			( ( zalvevikAppointmentItem )( newValue ) ).PropertyChanged += new zalvevikAppointmentItem.PropChangeHandler( OnItemPropertyChanged );

			base.OnSetComplete( index, oldValue, newValue );
		}
		#endregion
	}
}
