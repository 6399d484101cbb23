using System.Windows.Controls;

namespace DraneLia.Controls
{
    /// <summary>
    /// Interaction logic for BodyControl.xaml
    /// </summary>
    public partial class BodyControl : UserControl
    {
        public BodyControl()
        {
            // Loads the markup layout; without it, named elements stay null.
            InitializeComponent();
        }
    }
}
