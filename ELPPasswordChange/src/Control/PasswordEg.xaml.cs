/*
 * A WPF user control that shows a fixed table of example passwords, each valid one beside an
 * invalid one, and binds it to dgv_Input in the constructor. PassEg is the row type and holds one
 * string of each kind.
 */
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ELPPasswordChange.Control
{
    /// <summary>
    /// Interaction logic for PasswordEg.xaml
    /// </summary>
    public partial class PasswordEg : UserControl
    {
        public PasswordEg()
        {
            InitializeComponent();
            dgv_Input.ItemsSource = GetData();
        }

        private void Btn_PwdEg_Exit_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Builds three rows; no code here checks the pairs against any password rule.
        /// </summary>
        private  List<PassEg> GetData()
        {
            List<PassEg> list = new List<PassEg>();
            list.AddRange(new List<PassEg>
               {
                    new PassEg("Bl0om$#Garden456","Password123"),
                    new PassEg("TN_Chennai@#$987","Username789"),
                    new PassEg("Riv3r_St@n!e35789","Test123"),
               });
            return list;
        }
    }

    class PassEg
    {
        /// <summary>
        /// Arguments are in the order valid first, then invalid.
        /// </summary>
        public PassEg(string ValPass, string InvValPass)
        {
            this.ValidPassword = ValPass;
            this.InvalidPassword = InvValPass;
        }
        public string ValidPassword
        {
            get;
            set;
        }
        public string InvalidPassword
        {
            get;
            set;
        }
    }
}
