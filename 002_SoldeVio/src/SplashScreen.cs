using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Resources;

namespace SoldeVio
{
	/// <summary>
	/// A borderless, topmost start-up form that closes itself from a timer after waitInterval
	/// milliseconds (5000).
	/// </summary>
	public class SplashScreen : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureSplash;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblCopyright;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructor

		public SplashScreen()
		{
			InitializeComponent();

			// Setup the timer to close the form automatically

			waiter = new System.Timers.Timer(waitInterval);
			// System.Timers.Timer raises Elapsed on a thread-pool thread. It fires once, since
			// the form only needs closing once.
			waiter.AutoReset = false;
			waiter.Elapsed += new System.Timers.ElapsedEventHandler(waiter_Elapsed);
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources =
                new System.Resources.ResourceManager(typeof(SplashScreen));
            this.pictureSplash = new System.Windows.Forms.PictureBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pictureSplash
            // 
            this.pictureSplash.Image = ((System.Drawing.Image)(resources.GetObject("pictureSplash.Image")));
            this.pictureSplash.Location = new System.Drawing.Point(0, 0);
            this.pictureSplash.Name = "pictureSplash";
            this.pictureSplash.Size = new System.Drawing.Size(433, 254);
            this.pictureSplash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureSplash.TabIndex = 0;
            this.pictureSplash.TabStop = false;
            // 
            // lblVersion
            // 
            this.lblVersion.BackColor = System.Drawing.SystemColors.Window;
            this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblVersion.Location = new System.Drawing.Point(8, 184);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(232, 16);
            this.lblVersion.TabIndex = 1;
            this.lblVersion.Text = "Version: ";
            // 
            // lblCopyright
            // 
            this.lblCopyright.BackColor = System.Drawing.SystemColors.Window;
            this.lblCopyright.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblCopyright.Location = new System.Drawing.Point(8, 200);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(408, 16);
            this.lblCopyright.TabIndex = 2;
            // 
            // SplashScreen
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(434, 255);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.pictureSplash);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.Name = "SplashScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ZENLETRA Veldaria Updater";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form_Load);
            this.ResumeLayout(false);

        }

		#endregion

		#region Local Member Variables

		private System.Timers.Timer waiter;
		private double waitInterval = 5000;

		#endregion 

		#region Local Form Events

		private void Form_Load(object sender, System.EventArgs e)
		{
			// Set Picture Box Dimensions based on picture size
			pictureSplash.Height = pictureSplash.Image.Size.Height;
			pictureSplash.Width = pictureSplash.Image.Size.Width;

			// Set Form Dimensions based on picturebox dimensions
			this.Height = pictureSplash.Size.Height;
			this.Width = pictureSplash.Size.Width;
			lblCopyright.Width = this.Width - 10;
			// Keeps the version label at the same relative height as in the 254-pixel design,
			// where it sat at 184. An image 508 high puts it at 368.
			lblVersion.Top = Convert.ToInt32((this.Height * 184) / 254);
			lblCopyright.Top = lblVersion.Top + 16;

			// Set Version and copyright
			lblVersion.Text = "Version: " + clsBase.AppVersion();

			int intYear = DateTime.Now.Year;
			if (intYear < 2005) { intYear =2005;}
			lblCopyright.Text = "Copyright © " + intYear.ToString().Trim() + " Contoso Software Co. All Rights Reserved.";

			// Start the form countdown timer
			waiter.Start();
		}

		private void waiter_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			CloseSplashScreen();
		}

		#endregion 

		#region Public methods

		public void CloseSplashScreen()
		{
			//
			// WARNING: This method is called by multiple threads, even after the form is
			// closed (since the thread that called this method won't necessarily die when
			// the form is closed).  If the form has been disposed, we don't want to call
			// Close so we have to check if we are disposed before calling Close.
			//
			// We also use a delegate and Control.Invoke to marshal the call to Close() to
			// the thread that owns the form, since Close() and Dispose() can only be called
			// from the same thread that created the form and called Application.Run().
			//
			if (!this.IsDisposed)
			{
				if (this.InvokeRequired)
				{
					try
					{
						CloseCallback closeD = new CloseCallback(this.Close);
						// Invoke can throw if the form is torn down between the IsDisposed check
						// and this call; such errors are ignored.
						this.Invoke(closeD, null);
					}
					catch
					{}
	
				}
				else
				{
					this.Close();
				}
			}
		} 

		#endregion 

		private delegate void CloseCallback();

	}
}
