using System;
using Microsoft.Win32;

namespace TxEuOlpUtil
{
	/// <summary>
	/// Description of CUiOlpUtilFileDialog
	/// </summary>
    /// <!-- Version
    /// $Revision: 1.11 $, $Date: 2009/12/03 12:06:41 $
    /// -->
	public abstract class CUiOlpUtilFileDialog
	{
		#region	---------------- constants -----------------------------------

		private	const	string	C_STR_KEY_PLACESBAR					= @"Software\Microsoft\Windows\CurrentVersion\Policies\ComDlg32\PlacesBar";

		//  These are the Constants for the different Places bars
		private	const	int		C_ID_PLACE_DESKTOP					= 0;
		private	const	int		C_ID_PLACE_PROGRAM_FOLDER_ON_START_MENU	= 2;
		private	const	int		C_ID_PLACE_CONTROL_PANEL				= 3;
		private	const	int		C_ID_PLACE_PRINTERS					= 4;
		private	const	int		C_ID_PLACE_MY_DOCUMENTS				= 5;  // "Common Documents" directory in Windows NT 4.0/2000.
		private	const	int		C_ID_PLACE_FAVORITES					= 6;
		private	const	int		C_ID_PLACE_STARTUP_FOLDER_ON_START_MENU= 7;
		private	const	int		C_ID_PLACE_RECENT_FILES				= 8;
		private	const	int		C_ID_PLACE_SEND_TO					= 9;
		private	const	int		C_ID_PLACE_RECYCLE_BIN					= 10;
		private	const	int		C_ID_PLACE_START_MENU					= 12; // Always "<user name>/Start Menu/Programs" directory.
		private	const	int		C_ID_PLACE_MY_COMPUTER				= 17;
		private	const	int		C_ID_PLACE_MY_NETWORK_PLACES			= 18;
		private	const	int		C_ID_PLACE_FONTS						= 20;

		private	const	string	C_STR_DUMMY_KEY						= "CUiOlpUtilFileDialog";

		#endregion	//---------------- constants -----------------------------------



		#region	---------------- attributes ----------------------------------

			/// <summary>
			/// Not assigned in this class. A subclass must set it before any property or ShowDialog
			/// is used.
			/// </summary>
			protected	System.Windows.Forms.FileDialog		m_fileDialog;
		
			protected	COlpUtilApplicationLayer			m_app;

		#endregion	//---------------- attributes ----------------------------------
		

		private  Microsoft.Win32.RegistryKey m_fakeKey;

		#region	---------------- construction --------------------------------

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="app"></param>
			public CUiOlpUtilFileDialog(COlpUtilApplicationLayer	app)
			{
				m_app 					= app;
			}

		#endregion	//---------------- construction --------------------------------

		public string Filter
		{
			set { m_fileDialog.Filter = value; }
		}
		//--------------------------------------------------------------------------	
		
		public string InitialDirectory
		{
			set { m_fileDialog.InitialDirectory = value; }
		}
		//--------------------------------------------------------------------------	
		
		public bool CheckFileExists
		{
			set { m_fileDialog.CheckFileExists = value; }
		}
		//--------------------------------------------------------------------------	
		
		public void Reset()
		{
			m_fileDialog.Reset();
		}

		//--------------------------------------------------------------------------	
		
		public bool RestoreDirectory
		{
			set { m_fileDialog.RestoreDirectory = value; }
		}
		//--------------------------------------------------------------------------	
		
		public string Title
		{
			set { m_fileDialog.Title = value; }
		}
		//--------------------------------------------------------------------------	
		
		public string FileName
		{
			get { return m_fileDialog.FileName; }
			set { m_fileDialog.FileName = value; }
		}
		//--------------------------------------------------------------------------	
		
		public string[] FileNames
		{
			get { return m_fileDialog.FileNames; }
		}
		//--------------------------------------------------------------------------	
		
		public string DefaultExt
		{
			set { m_fileDialog.DefaultExt = value; }
		}
		//--------------------------------------------------------------------------	
		
		public bool AddExtension
		{
			set { m_fileDialog.AddExtension = value; }
		}
		//--------------------------------------------------------------------------	
		
		public int FilterIndex
		{
			set { m_fileDialog.FilterIndex = value; }
		}
		//--------------------------------------------------------------------------	
		
		public System.Windows.Forms.DialogResult ShowDialog()
		{
			m_app.SetBusyCursor();
			
			string	privateFolder	=	m_app.RobotSystem.PrivateFolder;
			if (privateFolder != null)
			{
				// Due the possibility, that the private folder is the root directory of a drive, we trim
				// the last "\" to retain communality with the other cases in which a folder exists twice
				// if that "\" would be the last character of the place to preset. 
				privateFolder			= privateFolder.TrimEnd('\\');

				// On XP or older the places bar is set through the registry and undone after the
				// dialog. Later systems use CustomPlaces, which needs no cleanup.
				if ( IsCurrentOSWinXPOrLower )
				{	
					//
					// We write the PlacesBar of explorer in that way, that the last place is the robot's (system's) private folder
					//
					System.Collections.ArrayList	newValues	= new System.Collections.ArrayList();
					// The list position becomes the value index Place0 to Place4. Integers select
					// built-in places, and the string is the private folder path.
					newValues.Add(C_ID_PLACE_RECENT_FILES);
					newValues.Add(C_ID_PLACE_DESKTOP);
					newValues.Add(C_ID_PLACE_MY_DOCUMENTS);
					newValues.Add(C_ID_PLACE_MY_COMPUTER);
					newValues.Add(privateFolder);
					
					SetRegistry(newValues);
				}
				else
				{	// win > XP
					//
					// We can exploit now a feature built in .Net and can preset the private folder as a custom place...
					//
					m_fileDialog.CustomPlaces.Add(privateFolder);
				}
			}
			
			// The busy cursor is reset before the modal dialog opens, so it is not shown while the
			// user browses.
			m_app.RestoreCursor();
			System.Windows.Forms.DialogResult	result;
			result	= m_fileDialog.ShowDialog();
			
			
			// Runs whatever the dialog result, and even if SetRegistry gave up early.
			if (IsCurrentOSWinXPOrLower)
			{	  
				//Restore the original OpenFileDialog settings:
				RestoreRegistry();
		    }
			  
			return result;
		}
		
		//--------------------------------------------------------------------------	
		
		private void SetRegistry(System.Collections.ArrayList places)
		{	
			// Since we're about to overwrite this key it will be much easier to use an intermediate key:
			m_fakeKey			= Registry.CurrentUser.CreateSubKey(C_STR_DUMMY_KEY);
			
			//
			// This is a C++ view to access the registry at an abstraction level useful for Explorer application (.Net stuff needs to be done previously).
			//
			IntPtr	fakeKeyPointer;	
			try
			{
				fakeKeyPointer	= COlpUtilRegistry.OpenRegistryKey(COlpUtilRegistry.HkeyCurrentUser, C_STR_DUMMY_KEY);
			}
			catch
			{
				// If the scratch key cannot be opened, no places are written and the dialog shows
				// its default places bar.
				return;
			}
			
			// Prepare for something to go wrong.  If that happens, clean up fakeKeyPointer so that the registry doesn't remain open.
			try
			{
				COlpUtilRegistry.OverrideRegistryKey(COlpUtilRegistry.HkeyCurrentUser, fakeKeyPointer);
			}
			catch
			{
				// The handle is closed on both the failure path and the success path below, so it
				// never stays open.
				COlpUtilRegistry.CloseRegistryKey(fakeKeyPointer);
				return;
			}
		
			COlpUtilRegistry.CloseRegistryKey(fakeKeyPointer);
			
			//Finally, write over the Registry Data
			try
			{
				
				// and write the specified folders list
				for (int placeIndex=0; placeIndex < places.Count; placeIndex++)
				{
					// Null entries are skipped, but their index is still used up, so the numbering
					// can have gaps.
					if ( places[placeIndex] != null )
					{
						RegistryKey	placesBarKey		= Registry.CurrentUser.CreateSubKey(C_STR_KEY_PLACESBAR);
						placesBarKey.SetValue("Place"+placeIndex.ToString(), places[placeIndex]);
					}
				}
			}
			catch
			{
			}
		}
		//--------------------------------------------------------------------------	
		
		private void RestoreRegistry()
		{
			try
			{
				// The next two lines are important for Windows XP to restore values, Vista does function without it.
				COlpUtilRegistry.OverrideRegistryKey(COlpUtilRegistry.HkeyCurrentUser, IntPtr.Zero);
				Registry.CurrentUser.DeleteSubKeyTree(C_STR_DUMMY_KEY);
			}
		    catch
		    {
		    }
		}
		//--------------------------------------------------------------------------	
		
		private bool IsCurrentOSWinXPOrLower
		{
			get
			{
				// Only NT with major version 6 or higher counts as newer than XP. Every other
				// platform takes the registry path.
				if ( System.Environment.OSVersion.Platform == System.PlatformID.Win32NT && System.Environment.OSVersion.Version.Major >= 6  )
				{	// IS Vista
					return false;
				}
				else
				{	// Assumption: not Vista means XP or lower.
					return true;
				}
			}
		}
		//--------------------------------------------------------------------------	
	}
}
