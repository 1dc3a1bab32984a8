/*
 * A WPF user control that edits a dotted address as four text boxes, part0 to part3. Reading the
 * address property joins the boxes' text with dots, and setting it splits the string into the
 * boxes only if a checker accepts it. Changes to IsEnabled switch focus and hit testing on all
 * four boxes together. A preview key handler marks keys the checker rejects as handled, and moves
 * focus between neighbouring boxes when Left or Right is pressed at a box's edge.
 */
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;



namespace RenvoLix.CommonControls
{
    /* Usage
     * in xaml:
     * <commonControls:IPAddressControl Name="myIpAddr" Grid.Row="3" Grid.Column="1"  HorizontalAlignment="Left" /> 
     * in cs:
     * myIpAddr.address = "100.100.100.100";
     * string currentIpAddr = myIpAddr.address;
     */
    
     
    /// <summary>
    /// This class implements the ip address control
    /// </summary>
    public partial class IPAddressControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the last assigned string only until the next read, which replaces it with the text
        /// of the four boxes.
        /// </summary>
        private string _address;

        /// <summary>
        /// Constructor
        /// </summary>
        public IPAddressControl()
        {
            InitializeComponent();  
            // Subscribed after InitializeComponent, so the part boxes exist whenever the handler
            // runs.
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(IPAddressControl_IsEnabledChanged);  
        }

        /// <summary>
        /// The IPAddress property
        /// </summary>
        public  string address
        {
            get
            {
                this.AssemblyAddress();
                return _address;
            }
            set
            {
                _address = value;                
                // If the checker rejects the value, the boxes keep their old text, and the next
                // read returns that text instead of the assigned string.
                this.RenderAddress();
            }
        }

        /// <summary>
        /// Assemble the ip address
        /// </summary>
        private void AssemblyAddress()
        {
             // No check happens here, so four empty boxes give "...".
             _address = part0.Text + "." + part1.Text + "." + part2.Text + "." + part3.Text;
        }


        /// <summary>
        /// render the ip address
        /// </summary>
        private void RenderAddress()
        {            
            Model.CommExpressionChecker checker = new Model.CommExpressionChecker();
            if(!checker.IsValidIPAddress(_address))
            {
                // Leaves all four boxes unchanged.
                return;
            }

            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"^(?<part0>\d+).(?<part1>\d+).(?<part2>\d+).(?<part3>\d+)$", System.Text.RegularExpressions.RegexOptions.Compiled);
            part0.Text = re.Match(_address).Result("${part0}");
            part1.Text = re.Match(_address).Result("${part1}");
            part2.Text = re.Match(_address).Result("${part2}");
            part3.Text = re.Match(_address).Result("${part3}");
        }


        /// <summary>
        /// handler function of IPAddressControl IsEnabledChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IPAddressControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Focusable and IsHitTestVisible change together, so a disabled box takes neither
            // keyboard focus nor mouse clicks.
            if (this.IsEnabled)
            {
                part0.Focusable = true;
                part0.IsHitTestVisible = true;
                part1.Focusable = true;
                part1.IsHitTestVisible = true;
                part2.Focusable = true;
                part2.IsHitTestVisible = true;
                part3.Focusable = true;
                part3.IsHitTestVisible = true;
            }
            else
            {
                part0.Focusable = false;
                part0.IsHitTestVisible = false;
                part1.Focusable = false;
                part1.IsHitTestVisible = false;
                part2.Focusable = false;
                part2.IsHitTestVisible = false;
                part3.Focusable = false;
                part3.IsHitTestVisible = false;
            }
        }

        /// <summary>
        /// Implement the text box handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Textbox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Model.CommExpressionChecker checker = new Model.CommExpressionChecker();
            // The checker sees the key's enum name, such as "D1" or "Left"; a rejected key is
            // marked handled so the TextBox never receives it, but the arrow checks below still
            // run.
            if(!checker.IsValidIPAddressComposite(e.Key.ToString()))
            {
                e.Handled = true;
            }
            
            // Null if the sender is not a TextBox, in which case no comparison below matches and
            // focus stays put.
            TextBox textbox= sender as TextBox;
                
            if (e.Key == Key.Left)
            {
                if (textbox == part1)
                {
                    // A caret before the first character moves focus to the previous box, and
                    // handling the key stops the caret from moving as well; part0 has no left
                    // neighbour.
                    if (0 == textbox.SelectionStart)
                    { 
                        part0.Focus();
                        e.Handled = true;
                    }
                }
                else if (textbox == part2)
                {
                    if ( 0 == textbox.SelectionStart)
                    {
                        part1.Focus();
                        e.Handled = true;
                    }
                }
                else  if (textbox == part3)
                { 
                    if ( 0 == textbox.SelectionStart)
                    {                      
                        part2.Focus();
                        e.Handled = true;
                    }
                }
            }

            else if (e.Key == Key.Right)
            {
                if (textbox == part0)
                {
                    // A caret after the last character moves focus to the next box; part3 has no
                    // right neighbour, so Right there only moves the caret.
                    if (textbox.SelectionStart == textbox.Text.Length)
                    {
                        part1.Focus();
                        e.Handled = true;
                    }
                }
                else if (textbox == part1)
                {
                    if (textbox.SelectionStart == textbox.Text.Length)
                    {
                         part2.Focus();
                        e.Handled = true;
                    }
                }                
                else if (textbox == part2)
                {
                    if (textbox.SelectionStart == textbox.Text.Length )
                    { 
                         part3.Focus();
                        e.Handled = true;
                    }
                }
            }
        }
    }
}
