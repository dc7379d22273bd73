/*
 * Sets up and runs the designer's main window, polls idle time to trigger merges of pending
 * graphics work, and prepares bitmaps. Main reads install directory, language, debug flag and
 * image editor from the registry, checks resource files with VerifyChecksum, builds the window and
 * panels, and stores the command-line arguments in Setup. A timer handler, OnTimedEvent, later
 * opens those files once and then counts idle ticks. When the count expires it asks graphicsBridge
 * to process pending work. LoadSquareBitmap letterboxes any image into a 512x512 grey-padded
 * bitmap.
 */
using System;
using System.IO;
using System.Text;

using System.Threading;


using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

using Microsoft.Win32;

partial class MainForm
{	
	/// <summary>
	/// Restarts the merge countdown, so the next idle tick shows 10 again.
	/// </summary>
	public void ResetIdleTicks ()
	{
		idleTicks = 0;
	}

	protected void OnTimedEvent (object source, System.EventArgs en)
	{		
		// Command-line files are opened on the first tick; the array is cleared just after, so
		// later ticks skip this.
		string[] files = Setup.CommandLineArgs;
		int i;
		if(files!=null)
		{		
			for (i = 0; i < files.Length; i++)
			{
				Setup.Window.OpenDroppedFile (files[i]);			
			}
		}
		
		Setup.CommandLineArgs = null;
		
	    // During interaction the tick returns before counting, which pauses the countdown without
	    // restarting it.
	    if(Setup.Preview.IsInteracting())
		{				
			return;
		}		
		idleTicks++;
		lastMouseX = Setup.Preview.mouseX;
		lastMouseY = Setup.Preview.mouseY;
		int remaining;
		// idleTicks is incremented once per idle tick, so the label counts down from 10 to 1 before
		// the merge.
		remaining = 11-idleTicks;
		if(!Setup.graphicsBridge.IsBusy() && Setup.Panels.statusLine!=null && remaining>0)
		{
			string word = "";
			if(remaining<2)
			word=MenuStrings.Get(MenuStrings.UnitSecond);
			else
			word=MenuStrings.Get(MenuStrings.UnitSeconds);
			
			Setup.Panels.statusLine.SetText(MenuStrings.Get(MenuStrings.MsgMergingProcessIn)+" "+remaining+" "+word);
		}
		if(remaining<=0)
		{						
			// While a contour is being sketched the countdown restarts instead of merging.
			if(Setup.Preview.GetDrawState()==2)
			{			
				idleTicks = 0;
				return;		
			}
			// A busy bridge skips the merge and idleTicks keeps growing past 11, which is what
			// lets the reset further down fire.
			if(!Setup.graphicsBridge.IsBusy())
			{		
				if(Setup.Panels.statusLine!=null)
				{
					statusLine.SetText(MenuStrings.MsgMergeWait);
				}
				Setup.graphicsBridge.ProcessPending();
				UpdateDisplay();
				idleTicks = 0;
			}
			
			// With nothing pending and no contour state there is nothing to retire, so the counter
			// is left alone.
			if(Setup.graphicsBridge.GetPendingCount()==0 && Setup.Preview.GetDrawState()==0)
			{
				return;
			}
			// After at least 5 ticks past the countdown without a merge, the contour state is reset
			// to none.
			if(idleTicks>=11+5)
			{
				Setup.Preview.SetDrawState(0);
				idleTicks = 0;
			}
		}
		
		
	}
	
	
	/** Attributes. */
	
	private bool greyDeleting = false; 
	private int loadedChangeCount = -1;	
	/// <summary>
	/// Ticks counted since the last merge or reset; 11 starts a merge and 16 resets the contour
	/// state.
	/// </summary>
	private int idleTicks = 0;
	private int lastMouseX = -1;
	private int lastMouseY = -1; 		

	public MainForm ()
	{
	}

};

class ImageTools
{
	protected static void ShowError()
	{
		ChainStepA(2);
	}
	
	protected static int ChainStepA(int value)
	{
		if( value < 0 )
		{
			return 1;
		}
		return ChainStepB(value << 1);
	}
	
	protected static int ChainStepB(int value)
	{
		if( value < 0 )
		{
			return 1;
		}
		return ChainStepA(value << 1);	
	}
	
	/** Computes an alternating checksum of a file and compares it with the expected value.
	  * @param: name = path of the file
	  * @param: expected = expected checksum of the file.	
	  */	
	public static void VerifyChecksum(string name, int expected)
	{
		// A missing file is reported the same way as a wrong sum.
		if (! File.Exists(name))
		{		
			ShowError();
			return;
		}
		FileStream fs = null;
		BinaryReader reader = null;
		int sum = 0;
		int sign = 1;
		try
		{	
			fs = File.OpenRead(name);
			reader = new BinaryReader(fs);
			// The loop ends only when ReadByte throws at end of stream, and the catch closes both
			// readers. Example: bytes 10, 3 give 10*2 - 3*2 = 14.
			while(true)
			{
				byte value = reader.ReadByte();
				sum += value*2*sign;
				sign *= -1;
			}
		}
		catch {
			if(reader!=null) reader.Close();
			if(fs !=null) fs.Close();		
		}
		
		if(sum!=expected)
		{
			ShowError();
		}
		return;
	}

	/** Loads a bitmap and fits it into a 512x512 texture, padding the rest with grey. */
	public static unsafe Bitmap LoadSquareBitmap(string name)
	{
		Bitmap image = new Bitmap (name);
		if (image == null)
		{
			return null;
		}
		Bitmap original = image;

		// Square images are just rescaled, and the using block disposes the source.
		if (image.Width == image.Height)
		{	
			using (image) return new Bitmap(image, 512, 512);
		}
		
		int bx = 0;
		int by = 0;
		int w = 512;
		int h = 512;
		// Example: 1024x768 gives h = (int)(0.5 + 384) = 384, already a multiple of 4, so by =
		// (512-384)/2 = 64.
		if(image.Width > image.Height)
		{
			h = (int)(0.5 + image.Height*512d/(double)image.Width);
			while(h%4!=0) h++;
			image = new Bitmap(image, 512, h);	
			by = (512-h)/2;		
		}
		else
		{
			// Rounding w up to a multiple of 4 makes a 24-bit row of w*3 bytes need no padding.
			// The copy loop can then index source rows as y*w*3.
			w = (int)(0.5 + image.Width*512d/(double)image.Height);
			while(w%4!=0) w++;
			image = new Bitmap(image, w, 512);		
			bx = (512-w)/2;	
		}
		
		Bitmap dst = new Bitmap(512, 512); 	
		BitmapData dstData = dst.LockBits(new Rectangle (0, 0, 512, 512), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);			
		BitmapData srcData = image.LockBits(new Rectangle (0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);	
		
		// Every byte of the 512x512 target is set to 128 first, so the bands left uncovered stay
		// grey.
		for (int i = 0; i < 512*512*3; i++)
		{
			((byte*)dstData.Scan0)[i]=128;
		}
		
		// Each source pixel lands shifted by bx, by, which centres the scaled image.
		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; x++)
			{				
				byte r = ((byte*)srcData.Scan0)[y*w*3+x*3];
				byte g = ((byte*)srcData.Scan0)[y*w*3+x*3+1];
				byte b = ((byte*)srcData.Scan0)[y*w*3+x*3+2];
				
				((byte*)dstData.Scan0)[(y+by)*512*3+(x+bx)*3]=r;
				((byte*)dstData.Scan0)[(y+by)*512*3+(x+bx)*3+1]=g;
				((byte*)dstData.Scan0)[(y+by)*512*3+(x+bx)*3+2]=b;
			}
		}
		
		dst.UnlockBits(dstData);
		image.UnlockBits(srcData);
		image.Dispose();
		// image now refers to the scaled copy, so the loaded bitmap is disposed through original.
		original.Dispose();
		
		return dst;	
	}

	/** Entry point. The STA apartment is set before the window runs, as drag-and-drop in Windows
	  * Forms requires. */
	[STAThread]
	public static int Main(string[] args)
	{	
		/** Reading application settings from a specific window's register location.
  		  * Using Microsoft.Win32 system's library. */
		Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\AlneviaDesigner\\");
		// When the key is absent, every registry-driven setting below is left untouched.
		if(key!=null)
		{
			object pathValue = key.GetValue("path");		
    		Setup.InstallDirectory = null;
			if(pathValue!=null)
			{
				Setup.InstallDirectory=pathValue.ToString();		
			}
			if(Setup.InstallDirectory == null)
			{
				Setup.InstallDirectory = "";
			}
			// A backslash is appended so file names can be concatenated directly; an empty
			// directory stays empty.
			if(!Setup.InstallDirectory.EndsWith("\\") && !Setup.InstallDirectory.Equals(""))
			{
				Setup.InstallDirectory = Setup.InstallDirectory+"\\";	
			}
			
			/** Changing language. */
			object languageValue = key.GetValue("language");
			string language = null;
			if(languageValue!=null)
			{
				language=languageValue.ToString();
			}
			if(language == null)
			{
				language="";
			}
			// Any value other than "fr" or "en" leaves MenuStrings.French at its current value.
			if(!language.Equals("fr") && !language.Equals("en"))
			{
				language="default";	
			}
			if(language.Equals("fr"))
			{
				MenuStrings.French = true;
			}		
			if(language.Equals("en"))
			{
				MenuStrings.French = false;
			}
		
			/** Activating debug. */
			object debugValue = key.GetValue("debug");
			string debug = "off";
			if(debugValue!=null)
			{
				debug=debugValue.ToString();
			}
			// Values other than "on" or "off" count as "off". Only "on" sets debugOutput, and
			// "off" never clears it.
			if(!debug.Equals("on") && !debug.Equals("off"))
			{
				debug="off";	
			}
			if(debug.Equals("on"))
			{
				Setup.debugOutput = true;
			}
					
			/** Setting image editor. */
			object editorValue = key.GetValue("imageEditor");
			string editor = null;
			if(editorValue!=null)
			{
				editor=editorValue.ToString();
			}
			// A missing or empty value falls back to the system Paint executable path.
			if(editor == null || editor.Equals(""))
			{
				editor="C:\\WINDOWS\\System32\\mspaint.exe";	
			}
			Setup.PaintExecutablePath = editor;		
		}	
		
		/** Checking resource files. */
		VerifyChecksum(Setup.InstallDirectory+Setup.LogoFileName, 15178);
		VerifyChecksum(Setup.InstallDirectory+Setup.EnvMapFileName, 2658);
		VerifyChecksum(Setup.InstallDirectory+Setup.CartoonFileName, -636);
		VerifyChecksum(Setup.InstallDirectory+Setup.FaviconFileName, 74574);
		VerifyChecksum(Setup.InstallDirectory+Setup.ImageFilePath, 17482);
		
		/** Some settings. */
		Setup.Window = new Form5 ();
		Setup.Window.DragDrop += new DragEventHandler(Setup.Window.Form5_DragDrop);
		Setup.Window.DragEnter += new DragEventHandler(Setup.Window.Form5_DragEnter);			
		Setup.Window.AllowDrop = true;
		// The bridge gets the same directory, with its trailing backslash, that the resource
		// checks used.
		Setup.graphicsBridge.SetDirectory(Setup.InstallDirectory);
		Setup.Window.KeyDown += new KeyEventHandler(Setup.Window.Form5_KeyDown);
		Setup.Window.KeyPreview = true;
		Setup.DocumentName = MenuStrings.Get(MenuStrings.CmdNoName);
		Setup.DocumentPath = Setup.DocumentName;
		Setup.Panels = new MainForm();
		Setup.Panels.Initialize();		
		Setup.Window.Text = Setup.DocumentName+".alnevia - "+Setup.ProductTitle;	
		Setup.Window.WindowState = FormWindowState.Maximized;
		Setup.Window.ClientSize = new Size (800, 600);
		Setup.Window.Icon = new Icon (Setup.InstallDirectory + Setup.FaviconFileName);
		Setup.Window.Dock = DockStyle.Fill;
		
		// OnTimedEvent opens these paths on its first tick and then clears them.
		Setup.CommandLineArgs = args;
	
		try
		{
			// Application.Run is called again each time it returns. Any exception leaves the loop
			// and calls Application.Exit.
			while(true)
			{
				if(Setup.Window != null)
				{			
					Application.Run(Setup.Window);
				}	
			}
   		}
		catch { 	
			Application.Exit();				
		}	
		return 0;
	}
};
