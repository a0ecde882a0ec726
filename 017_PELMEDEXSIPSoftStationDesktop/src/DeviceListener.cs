namespace PELMEDEX.SIPSoftStation.Desktop
{
	using System;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.Collections.ObjectModel;
	using System.Collections.Generic;
	using System.Text;
	// Internal CIC
	using global::PELMEDEX.Interop.Windows;
	using global::PELMEDEX.SIPSoftStation.Internal;
	//
	// This class was adapted from the following:
	//	http://msdn.microsoft.com/msdnmag/issues/03/07/DevicesandDrivers/default.aspx (back cover)
	//
	internal class DeviceListener<T> : NativeWindow where T : PlugAndPlayDeviceTraits
	{
		#region Private

		/// <summary>
		/// Win32 code for a removal that the system has committed to but not yet finished; it is
		/// logged like the other non-arrival messages.
		/// </summary>
		private const int DBT_DEVICEREMOVEPENDING = 0x8003;

		/// <summary>
		/// Holds the window handle, not the notification handle, and DestroyHandle passes this
		/// value to UnregisterDeviceNotification.
		/// </summary>
		private IntPtr _HwndParent = IntPtr.Zero;

		private T _DeviceTraits;

		#endregion

		#region Constructor

		/// <summary>
		/// The traits supply the device interface class GUID, which is used both to register for
		/// notifications and to filter SetupDiGetClassDevs.
		/// </summary>
		public DeviceListener(T DeviceTraits)
		{
			_DeviceTraits = DeviceTraits;
		}

		#endregion

		#region Public

		/// <summary>
		/// Attaches this listener to an existing window and registers it for device interface
		/// notifications of the traits' class. Call once per window, after the window handle
		/// exists.
		/// </summary>
		public void AssignHandle(IntPtr hwnd)
		{
			DEV_BROADCAST_DEVICEINTERFACE DeviceInterfaceIdentifier;
			IntPtr pDeviceInterfaceIdentifier;

			using(TraceTopics.Application.scope())
			{
				base.AssignHandle(hwnd);

				// initialize
				DeviceInterfaceIdentifier = new DEV_BROADCAST_DEVICEINTERFACE();
				// The size must cover the whole DEV_BROADCAST_DEVICEINTERFACE struct, including
				// the name field, or the registration can be rejected.
				DeviceInterfaceIdentifier.dbcc_size = (uint)Marshal.SizeOf(typeof(DEV_BROADCAST_DEVICEINTERFACE));
				DeviceInterfaceIdentifier.dbcc_devicetype = Win32.DBT_DEVTYP_DEVICEINTERFACE;
				// set the class guid that we are going to register
				DeviceInterfaceIdentifier.dbcc_classguid = _DeviceTraits.DeviceGuid;
				// The buffer only has to live through the registration call, because the system
				// copies the filter, so it is freed right after.
				pDeviceInterfaceIdentifier = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(DEV_BROADCAST_DEVICEINTERFACE)));

				// initialize the pointer in memory
				Marshal.StructureToPtr(DeviceInterfaceIdentifier, pDeviceInterfaceIdentifier, true);

				// register
				Win32.RegisterDeviceNotificationW(hwnd, pDeviceInterfaceIdentifier, 0);
				// The handle returned by RegisterDeviceNotificationW is discarded here.
				Marshal.FreeCoTaskMem(pDeviceInterfaceIdentifier);
				_HwndParent = hwnd;
			}
		}

		public event DeviceChanged DeviceChanged;

		#endregion

		#region Override

		/// <summary>
		/// The base class handles every message first. Only WM_DEVICECHANGE is parsed afterwards,
		/// and for it the result is set to 1, the TRUE value that grants query-remove requests.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc (ref m);

			//
			// The following code was taken from an msmq message queue event monitoring application.
			// It is assumed that the designers behind SoftPhone are more  knowledgable with Win32 issues
			// when compared with the abilities of the monitoring application.
			//
			Int32 dwChange = m.Msg;

			if (dwChange != Win32.WM_DEVICECHANGE)
				return;

			// create a new scope so that if any exceptions are thrown,
			// this method can recover
			using(TraceTopics.Application.scope())
			{
				// WParam carries the DBT_* event code and LParam points to a DEV_BROADCAST_HDR,
				// which can be zero for some events.
				HandleDeviceChange(m.WParam, m.LParam);
				// System.Message.Result must be set to 1 
				m.Result = (IntPtr)1;
			}
		}

		//
		// Perform the actual work of parsing the different device changes here.
		// 
		private void HandleDeviceChange(IntPtr wParam, IntPtr lParam)
		{
			using(TraceTopics.Application.scope())
			{
				TraceTopics.Application.verbose("Reporting device change for device class {}.", _DeviceTraits.DeviceGuid);

				// DBT event codes are small values, so truncating to 32 bits loses nothing even on
				// 64-bit.
				int wParamValue = wParam.ToInt32();

				// Only arrival and remove-complete raise DeviceChanged. Every other code is logged
				// through HandleDefaultDeviceMessage, and the order of the case labels does not
				// matter.
				switch(wParamValue)
				{
					case Win32.DBT_DEVICEARRIVAL:
						HandleDeviceArrival(lParam);
						break;
					default:
						TraceTopics.Application.status("Received unknown device message ({}).", string.Format("{0:X}", wParam.ToInt32()));
						HandleDefaultDeviceMessage(lParam);
						break;
					case DBT_DEVICEREMOVEPENDING:
						HandleDefaultDeviceMessage(lParam);
						break;
					case Win32.DBT_DEVICETYPESPECIFIC:
						TraceTopics.Application.status("Received DBT_DEVICETYPESPECIFIC");
						HandleDefaultDeviceMessage(lParam);
						break;
					case Win32.DBT_CUSTOMEVENT:
						TraceTopics.Application.status("Received DBT_CUSTOMEVENT");
						HandleDefaultDeviceMessage(lParam);
						break;
					case Win32.DBT_DEVICEQUERYREMOVE:
						TraceTopics.Application.status("Received DBT_DEVICEQUERYREMOVE");
						HandleDefaultDeviceMessage(lParam);
						break;
					case Win32.DBT_DEVICEQUERYREMOVEFAILED:
						TraceTopics.Application.status("Received DBT_DEVICEQUERYERMOVEFAILED");
						HandleDefaultDeviceMessage(lParam);
						break;
					case Win32.DBT_DEVICEREMOVECOMPLETE:
						TraceTopics.Application.status("Recevied DBT_DEVICEREMOVECOMPLETE");
						HandleDeviceRemoval(lParam);
						break;
					case Win32.DBT_CONFIGMGPRIVATE:
						TraceTopics.Application.status("Received DBT_CONFIGMGPRIVATE");
						HandleDefaultDeviceMessage(lParam);
						break;
					case Win32.DBT_DEVNODES_CHANGED:
						TraceTopics.Application.status("Received DBT_DEVNODES_CHANGED");
						HandleDefaultDeviceMessage(lParam);
						break;
				}
			}
		}

		//
		// This method's sole purpose is to dump out the type of device change
		//
		private void HandleDefaultDeviceMessage(IntPtr p)
		{
			DEV_BROADCAST_HDR BroadcastHeader;
			DEV_BROADCAST_DEVICEINTERFACE DeviceInterface;
			ReadOnlyCollection<string> FriendlyDeviceNames;

			using(TraceTopics.Application.scope())
			{
				if (p != IntPtr.Zero)
				{
					// Every broadcast begins with a DEV_BROADCAST_HDR. Its device type tells which
					// larger struct the same pointer may be re-read as.
					BroadcastHeader = (DEV_BROADCAST_HDR)Marshal.PtrToStructure(p, typeof(DEV_BROADCAST_HDR));

					switch(BroadcastHeader.dbch_devicetype)
					{
						case Win32.DBT_DEVTYP_DEVICEINTERFACE:
							 DeviceInterface = (DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(p, typeof(DEV_BROADCAST_DEVICEINTERFACE));
							FriendlyDeviceNames = GetDeviceFriendlyNames(DeviceInterface);

							foreach(string FriendlyDeviceName in FriendlyDeviceNames)
							{
								TraceTopics.Application.status("Device friendly name is ({}).", FriendlyDeviceName);
							}
							break;
						case Win32.DBT_DEVTYP_VOLUME:
							TraceTopics.Application.verbose("Recevied DBT_DEVTYP_VOLUME");
							break;
						case Win32.DBT_DEVTYP_PORT:
							TraceTopics.Application.verbose("Recevied DBT_DEVTYP_PORT");
							break;
						case Win32.DBT_DEVTYP_NET:
							TraceTopics.Application.verbose("Received DBT_DEVTYP_NET");
							break;
						case Win32.DBT_DEVTYP_HANDLE:
							TraceTopics.Application.verbose("Received DBT_DEVTYP_HANDLE");
							break;
						case Win32.DBT_DEVTYP_DEVNODE:
							TraceTopics.Application.verbose("Received DBT_DEVTYP_DEVNODE");
							break;
					}
				}
			}
		}

		//
		// Retrieve the name of the device that just arrived
		//
		private void HandleDeviceArrival(IntPtr p)
		{
			DEV_BROADCAST_HDR BroadcastHeader;
			DEV_BROADCAST_DEVICEINTERFACE DeviceInterface;
			ReadOnlyCollection<string> FriendlyDeviceNames;

			using(TraceTopics.Application.scope())
			{
				// No zero check is done on the pointer here. Arrival messages come with a
				// broadcast structure, unlike some events in the default path.
				BroadcastHeader = (DEV_BROADCAST_HDR)Marshal.PtrToStructure(p, typeof(DEV_BROADCAST_HDR));

				switch(BroadcastHeader.dbch_devicetype)
				{
					case Win32.DBT_DEVTYP_DEVICEINTERFACE:
						DeviceInterface = (DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(p, typeof(DEV_BROADCAST_DEVICEINTERFACE));
						// The list can be empty when lookup fails. The event is still raised with
						// the empty list.
						FriendlyDeviceNames = GetDeviceFriendlyNames(DeviceInterface);
						
						// loop through to find the device we are interested in
						if (DeviceChanged != null)
						{
							//
							// It is possible that the device is already known.
							// Just raise the event.

							// The device manager is the place where it will be decided if this
							// this event needs to be handled.
							// Note: This event does not care about the result of the call anyway.
							DeviceChanged(this, new DeviceChangedArgs(FriendlyDeviceNames, DeviceEventType.DeviceAdded));
						}
						break;
					default:
						TraceTopics.Application.status("Handling device type = {}.", BroadcastHeader.dbch_devicetype);
						break;
				}
			}
		}

		private void HandleDeviceRemoval(IntPtr p)
		{
			DEV_BROADCAST_HDR BroadcastHeader;
			DEV_BROADCAST_DEVICEINTERFACE DeviceInterface;
			ReadOnlyCollection<string> FriendlyDeviceNames;

			using(TraceTopics.Application.scope())
			{
				// This path is only reached for DBT_DEVICEREMOVECOMPLETE and, like arrival, reads
				// the header without a zero check.
				BroadcastHeader = (DEV_BROADCAST_HDR)Marshal.PtrToStructure(p, typeof(DEV_BROADCAST_HDR));

				switch(BroadcastHeader.dbch_devicetype)
				{
					case Win32.DBT_DEVTYP_DEVICEINTERFACE:
						DeviceInterface = (DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(p, typeof(DEV_BROADCAST_DEVICEINTERFACE));
						FriendlyDeviceNames = GetDeviceFriendlyNames(DeviceInterface);
						
						// loop through to find the device we are interested in
						if (DeviceChanged != null)
						{
							//
							// It is possible that the device is already known.
							// Just raise the event.

							// The device manager is the place where it will be decided if this
							// this event needs to be handled.
							// Note: This event does not care about the result of the call anyway.
							DeviceChanged(this, new DeviceChangedArgs(FriendlyDeviceNames, DeviceEventType.DeviceRemoved));
						}
						break;
					default:
						TraceTopics.Application.status("Handling device type = {}.", BroadcastHeader.dbch_devicetype);
						break;
				}
			}
		}

		/// <summary>
		/// Reads a string device property in two calls: the first call with no buffer only gets the
		/// required size in nSize, and the second fills a buffer of that size. Returns null when
		/// the second call fails.
		/// </summary>
		private string GetDeviceRegistryProperty(IntPtr hDevInfo, ref SP_DEVINFO_DATA DevInfoData, SPDRP flag)
		{
			uint nSize = 0;
			IntPtr ptrBuf;
			string strRegistryPropertyValue = null;
			uint nRegDataType = 0;

			using(TraceTopics.Application.scope())
			{
				int nResult = Win32.SetupDiGetDeviceRegistryPropertyW(hDevInfo, ref DevInfoData, flag, ref nRegDataType, IntPtr.Zero, 0, ref nSize);
				ptrBuf = Marshal.AllocCoTaskMem((int)nSize);
				nResult = Win32.SetupDiGetDeviceRegistryPropertyW(hDevInfo, ref DevInfoData, flag, ref nRegDataType, ptrBuf, nSize, ref nSize);
				TraceTopics.Application.verbose("SetupDiGetDeviceRegistryPropertyW returns {}.", nResult);

				// A nonzero result means success. The buffer is read as a UTF-16 string up to its
				// first terminator.
				if (nResult != 0)
					strRegistryPropertyValue = Marshal.PtrToStringUni(ptrBuf);	
				Marshal.FreeCoTaskMem(ptrBuf);
			}

			return strRegistryPropertyValue;
		}

		//
		// Finds the device friendly names associated with the Broadcast Device Interface class struct.
		//
		// Source:
		//		http://www.codeproject.com/usercontrols/custombuttoncontrol.asp
		// ISSUE: In most cases it is found that this function actually finds more than one device.
		// This function should only find one device.
		// When a USB phone is plugged in, USB Headset Device, AudioCodes USB 4.0 Driver is returned.
		// If a phone's USB cord is plugged in, these are returned USB Headset Device, 
		// USB Human Interface Device, AudioCodes USB 4.0 Driver.
		private ReadOnlyCollection<string> GetDeviceFriendlyNames(DEV_BROADCAST_DEVICEINTERFACE dev)
		{
			uint devicenode = 0;
			string strRegistryPropertyValue = string.Empty;
			string DeviceInterface = dev.dbcc_name; // DeviceInterface will be like: \\?\USB#Vid_0571&Pid_0201#12344500001128#{4D1E55B2-F16F-11CF-88CB-001111000030}
			Collection<string> Values = new Collection<string>();

			using(TraceTopics.Application.scope())
			{
				try
				{
					//
					// for the dbcc_name field, the passed in value is actually concatenated together
					// this code cuts off anything unnecessary
					int nStartingLoc = 0;
					// Example: \\?\USB#Vid_0571&Pid_0201#12344500001128#{guid} has its trailing
					// #{guid} cut off, then the four-character \\?\ prefix dropped, then #
					// replaced, giving USB\Vid_0571&Pid_0201\12344500001128.
					nStartingLoc = DeviceInterface.LastIndexOf("#");
					DeviceInterface = DeviceInterface.Remove(nStartingLoc);
					DeviceInterface = DeviceInterface.Substring(4);
					DeviceInterface = DeviceInterface.Replace("#", "\\");

					// find the next instance of "#" now
					nStartingLoc = DeviceInterface.IndexOf("\\");
					// The text before the first backslash, e.g. USB, is the enumerator used to
					// narrow the device set.
					string strEnumerator = DeviceInterface.Substring(0, nStartingLoc);

					// figure out our guid
					Guid g = _DeviceTraits.DeviceGuid;
					// try to get a handle to a device information set
					IntPtr hDevInfo = Win32.SetupDiGetClassDevs(ref g, strEnumerator, IntPtr.Zero, DIGCF.DIGCF_PRESENT);

					// Handles are compared as 32-bit values here, so the ToInt32 call assumes the
					// handle fits in 32 bits.
					if (hDevInfo.ToInt32() != Win32.INVALID_HANDLE_VALUE)
					{
						SP_DEVINFO_DATA spDevInfoData = new SP_DEVINFO_DATA();
						spDevInfoData.cbSize = (uint)Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
						//
						// walk through the dev nodes
						for(uint nDevNode = 0; Win32.SetupDiEnumDeviceInfo(hDevInfo, nDevNode, ref spDevInfoData) != 0; nDevNode++)
						{
							uint RequiredSize = 0;
							// The same length is passed as the buffer size, so both must stay
							// equal.
							const uint bufferLength = 256; // if this value changes SetupDiGetDeviceInstanceId needs to be fixed too!
							StringBuilder idBuffer = new StringBuilder((int)bufferLength);

							// find the device instance id
							if (Win32.SetupDiGetDeviceInstanceId(hDevInfo, ref spDevInfoData, idBuffer, bufferLength, ref RequiredSize) != 0 
								&& String.Compare(DeviceInterface, idBuffer.ToString(), true) == 0)
							{
								// The service name decides the path: composite devices use the
								// separate branch, all others read FriendlyName and fall back to
								// DeviceDesc.
								strRegistryPropertyValue = GetDeviceRegistryProperty(hDevInfo, ref spDevInfoData, (SPDRP)SPDRP.SPDRP_SERVICE);
								//
								// See this article which provides some insight into devices
								// composed of more than one interface :
								// http://www.microsoft.com/whdc/device/input/CompSerUSB.mspx

								if (strRegistryPropertyValue.CompareTo(Win32.USB_COMPOSITE_DEVICE) == 0)
								{
									TraceTopics.Application.status("Device {} is a USB Composite Device so we need to enumerate its interfaces.", DeviceInterface);
									uint childDevNode = 0;
									int nRetrieveDevNodeResult = 0;
									// CM_* functions return 0 (CR_SUCCESS) on success, and every
									// check below relies on that.
									nRetrieveDevNodeResult = Win32.CM_Get_Child(out childDevNode, spDevInfoData.DevInst, 0);

									if (nRetrieveDevNodeResult == 0)
									{
										//
										// The device is a composite device.  We need to enumerate the device 
										// nodes representing each composite interface device. 
										// First, create a buffer to receive the devnode representing the first composite interface
										// of the composite device
										uint firstCompositeDevNode = childDevNode;
										//
										// Cycle through the different interfaces for the composite device
										// Note: We know that this device is a UAC device
										do
										{
											//
											// Device ID buffer length, in characters. Includes space for terminating NULL.
											nRetrieveDevNodeResult = Win32.CM_Get_Device_ID_Size(out devicenode, childDevNode, 0);

											if (nRetrieveDevNodeResult == 0)
											{
												StringBuilder strDeviceID = new StringBuilder(Win32.MAX_DEVICE_ID_LEN + 1);
												uint nBufferLength = Win32.MAX_DEVICE_ID_LEN + 1;

												// The id is always read from firstCompositeDevNode,
												// which CM_Get_Sibling advances on each pass, so
												// each sibling in turn is resolved. childDevNode
												// only feeds the size query.
												nRetrieveDevNodeResult = Win32.CM_Get_Device_ID(firstCompositeDevNode, strDeviceID, nBufferLength, 0);
												TraceTopics.Application.status("The child device id = {}.", strDeviceID.ToString());

												strRegistryPropertyValue = DeviceIDToFriendlyName(hDevInfo, strDeviceID.ToString());

												if (strRegistryPropertyValue != null && strRegistryPropertyValue != string.Empty && Values.Contains(strRegistryPropertyValue) == false)
													Values.Add(strRegistryPropertyValue);
											}
											else
											{
												TraceTopics.Application.warning("CM_Get_Device_ID_Size returns {}.", nRetrieveDevNodeResult);
											}
										} while (Win32.CM_Get_Sibling(out firstCompositeDevNode, firstCompositeDevNode, 0) == 0);
									}
									else
									{
										TraceTopics.Application.warning("CM_Get_Child returns {}.", nRetrieveDevNodeResult);
										uint nBufferLength = 0;

										// The list size and the list are measured in characters,
										// so the buffer allocated below and the copy use twice
										// that count in bytes.
										nRetrieveDevNodeResult = Win32.CM_Get_Device_ID_List_Size(out nBufferLength, DeviceInterface, CM_GETIDLIST.CM_GETIDLIST_FILTER_PRESENT);

										if (nRetrieveDevNodeResult == 0)
										{
											IntPtr pwszBuffer = Marshal.AllocCoTaskMem((int)nBufferLength * 2);
											TraceTopics.Application.verbose("CM_Get_Device_ID_List_Size returns a required list size of {} characters.", nBufferLength);

											try
											{
												//
												// find the name of the dev node
												nRetrieveDevNodeResult = Win32.CM_Get_Device_ID_List(DeviceInterface, pwszBuffer, nBufferLength, CM_GETIDLIST.CM_GETIDLIST_FILTER_PRESENT);

												if (nRetrieveDevNodeResult == 0)
												{
													//
													// if this is successful, then get the friendly name for the device
													byte[] byteArray = new byte[nBufferLength * 2];
													Collection<string> DeviceIDs = new Collection<string>();

													Marshal.Copy(pwszBuffer, byteArray, 0, (int)nBufferLength * 2);

													//
													// I agree that this is horrible parsing logic, but I do not feel that it deserves
													// much more attention than I have put into this method.
													// The stream is only a list of null terminated device ids
													// we need to find the substrings and determine if the devide ids pertain
													// to the device we are scanning.
													UInt32 nCursor = 0;
													//
													// for loop
													for(uint i = 0; i + 1 < nBufferLength * 2; i += 2)
													{
														// The list is UTF-16, and this scan stops at a
														// zero character. Empty entries are skipped.
														if (byteArray[i] == 0x0 && byteArray[i + 1] == 0x0)
														{
															// if at any time we hit a 0, we know that this is the end of the device node
															if (i > nCursor)
																DeviceIDs.Add(Encoding.Unicode.GetString(byteArray, (int)nCursor, (int)(i - nCursor)));
															// The cursor moves to the character after the zero, so
															// the next id starts there.
															nCursor = i + 2;	
														}
													}

													TraceTopics.Application.status("We found {} child devices for {}.", DeviceIDs.Count, DeviceInterface);

													//
													// in most cases, only one device will be found.
													// however, I have seen instances where more than one device is found
													//
													// Note: For example, it could either be the {6994AD04-93EF-11D0-A3CC-00A0C9223196} 
													//	or the {6994AD05-93EF-11D0-A3CC-00A0C9223196} class.
													// Either it is found as a UAC, or as a Human Interface Device (HID).
													// Because I only wish to find devices that support UAC, I need to filter out
													// devices that are not compatible.
													foreach(string sDeviceID in DeviceIDs)
													{
														//
														// If the question is, how is ENUMERATOR_NAME and DeviceInterface different:
														// ENUMERATOR_NAME is a reported by the device, whereas the DeviceInterface
														// is only part of the USB device node that gets passed into the WM_NOTIFY message.
														// This is done because, the ENUMERATOR_NAME cannot be used to register for notification of
														// a device change
														strRegistryPropertyValue = DeviceIDToFriendlyName(hDevInfo, sDeviceID);

														TraceTopics.Application.verbose("Resolved {} into friendly name {}.", sDeviceID, strRegistryPropertyValue);
														// Look for a friendly name that we have not already added to the list of friendly names.
														if (Values.Contains(strRegistryPropertyValue) == false)
															Values.Add(strRegistryPropertyValue);
													}
												}
												else
												{
													TraceTopics.Application.warning("CM_Get_Device_ID_List returns {}.", nRetrieveDevNodeResult);
												}
											}
											catch(Exception exception)
											{
												TraceTopics.Application.exception(exception);
											}
											finally
											{
												if (pwszBuffer != IntPtr.Zero)
													Marshal.FreeCoTaskMem(pwszBuffer);
											}
										}
									}
								}
								else
								{
									strRegistryPropertyValue = GetDeviceRegistryProperty(hDevInfo, ref spDevInfoData, SPDRP.SPDRP_FRIENDLYNAME);

									if (strRegistryPropertyValue == null)
										strRegistryPropertyValue = GetDeviceRegistryProperty(hDevInfo, ref spDevInfoData, SPDRP.SPDRP_DEVICEDESC);

									if (strRegistryPropertyValue != null && strRegistryPropertyValue != string.Empty && Values.Contains(strRegistryPropertyValue) == false)
										Values.Add(strRegistryPropertyValue);
								}

								TraceTopics.Application.status("Returning the device friendly name for {} as {}.", DeviceInterface, strRegistryPropertyValue);
								//
								// we found the device that we were looking for, so we are done
								break;
							}
						}

						// The device info set is freed only on the normal path. An exception
						// thrown earlier skips this call.
						Win32.SetupDiDestroyDeviceInfoList(hDevInfo);
					}
				}
				catch(Exception exception)
				{
					TraceTopics.Application.exception(exception);
				}
			}

			return new ReadOnlyCollection<string>(Values);
		}

		/// <summary>
		/// Opens the device by instance id inside the existing set and reads FriendlyName, falling
		/// back to DeviceDesc. The property is read even if the open failed, and in that case it
		/// normally comes back null.
		/// </summary>
		private string DeviceIDToFriendlyName(IntPtr hDevInfo, string strDeviceID)
		{
			string strRegistryPropertyValue = string.Empty;
			Int32 nResult;
			SP_DEVINFO_DATA DeviceInfoData;

			using(TraceTopics.Application.scope())
			{
				DeviceInfoData = new SP_DEVINFO_DATA();
				DeviceInfoData.cbSize = (uint)Marshal.SizeOf(typeof(SP_DEVINFO_DATA));

				// ISSUE: This does not work properly for composite devices.
				// We will always fail because the first child device is not the correct device
				nResult = Win32.SetupDiOpenDeviceInfoW(hDevInfo, strDeviceID, IntPtr.Zero, DIOD.DIOD_INHERIT_CLASSDRVS, ref DeviceInfoData);
				//
				// Essentially, if you take the {6994AD04-93EF-11D0-A3CC-00A0C9223196} parent device node, and find the
				// {6994AD06-93EF-11D0-A3CC-00A0C9223196} child, what we would really want to do is open device info
				// Instead of back off to the next result if this result fails and just open the parent device instead.
				TraceTopics.Application.status("SetupDiOpenDeviceInterfaceW returns {}, Error = {}.", nResult, Marshal.GetLastWin32Error());
				strRegistryPropertyValue = GetDeviceRegistryProperty(hDevInfo, ref DeviceInfoData, (SPDRP)SPDRP.SPDRP_FRIENDLYNAME);

				if (strRegistryPropertyValue == null)
					strRegistryPropertyValue = GetDeviceRegistryProperty(hDevInfo, ref DeviceInfoData, (SPDRP)SPDRP.SPDRP_DEVICEDESC);
			}

			return strRegistryPropertyValue;
		}

		//
		// Unregister the window handle from receiving further change notifications.
		//
		public override void DestroyHandle()
		{
			// This is the window handle saved in AssignHandle, passed to stop further
			// notifications before the window itself goes away.
			Win32.UnregisterDeviceNotification(_HwndParent);
			base.DestroyHandle ();
		}

		#endregion
	}
}
