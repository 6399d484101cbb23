/*
 * A WPF login panel that collects a user name and password, enables its login button only while
 * both are filled in, and reports each attempt's result to its host through the LoggedIn event.
 * The host can then call SetState to show a failure or no-connection message. A support click
 * swaps the host window's login grid for its support grid and enlarges the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Navigation;

namespace DraneLia.Controls
{
	public partial class LoginControl : UserControl
	{
		public event EventHandler<LoginEventArgs> LoggedIn;

		public LoginControl()
		{
			InitializeComponent();

			// Both change events run ValidateInput, so the login button follows every edit.
			this.txtUserName.TextChanged += TextBoxUsername_TextChanged;
			this.txtPassword.PasswordChanged += PasswordBox_PasswordChanged;
			this.txtUserName.Focus();
			this.btnLogin.Click += btnLogin_Click;
			this.btnCancel.Click += ButtonCancel_Click;
		}

		private void BtnSupport_Click(object sender, RoutedEventArgs e)
		{
			// The control must sit inside a MainWindow, because it sets that window's grids
			// directly.
			MainWindow oMainWindow = (MainWindow)Window.GetWindow(this);
			oMainWindow.gridLogin.Visibility = Visibility.Collapsed;
			oMainWindow.gridLogin.UpdateLayout();

			oMainWindow.gridSupport.Visibility = Visibility.Visible;
			oMainWindow.gridSupport.UpdateLayout();

			oMainWindow.Width = 1000;
			oMainWindow.Height = 1000;
			oMainWindow.UpdateLayout();
		}

		public void SetState(eLoginResult state)
		{
			if (state == eLoginResult.Failed)
			{
				this.textBlockState.Text = "Login Failed: Invalid Credentials";
				this.textBlockState.Foreground = Brushes.OrangeRed;
				this.textBlockState.Visibility = Visibility.Visible;
			}
			else if (state == eLoginResult.No_Internet)
			{
				this.textBlockState.Text = "No Internet Connection";
				this.textBlockState.Foreground = Brushes.Yellow;
				this.textBlockState.Visibility = Visibility.Visible;
			}
			else
			{
				// Any other result, such as Granted or Cancel, hides the message line.
				this.textBlockState.Text = "...";
				this.textBlockState.Visibility = Visibility.Collapsed;
			}
		}

		private void ButtonCancel_Click(object sender, RoutedEventArgs e)
		{
			// Cancel is reported through LoggedIn as Cancel, which shuts the program down.
			this.LoggedIn?.Invoke(sender, new LoginEventArgs(eLoginResult.Cancel));
		}

		private void btnLogin_Click(object sender, RoutedEventArgs e)
		{
			var user = Routines.Login(this.txtUserName.Text, this.txtPassword.Password);
			// The login is granted only when a user comes back with a nonzero UserID. It is stored
			// through Routines before LoggedIn fires, so handlers can already read it.
			if (user != null && user.UserID != 0)
			{
				Routines.SetUser(user);
				this.LoggedIn?.Invoke(sender, new LoginEventArgs(eLoginResult.Granted));
			}
			else
			{
				this.LoggedIn?.Invoke(sender, new LoginEventArgs(eLoginResult.Failed));
			}
		}

		private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
		{
			this.ValidateInput();
		}

		private void TextBoxUsername_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.ValidateInput();
		}

		private bool ValidateInput()
		{
			// Whitespace counts as blank: a user name of only spaces keeps the button disabled.
			bool canLogin = (string.IsNullOrWhiteSpace(this.txtUserName.Text) == false
				   && string.IsNullOrWhiteSpace(this.txtPassword.Password) == false);

			this.btnLogin.IsEnabled = canLogin;

			return canLogin;
		}

		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			// Shell execution opens the link with the system's default handler.
			var psi = new ProcessStartInfo
			{
				FileName = e.Uri.AbsoluteUri,
				UseShellExecute = true
			};
			Process.Start(psi)?.Dispose();
			e.Handled = true;
		}
	}
}
