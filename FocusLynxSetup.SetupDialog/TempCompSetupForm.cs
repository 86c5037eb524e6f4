/*
 * Loads each of the five temperature compensation modes' coefficient, intercept and name from the
 * focuser through string Action commands, and keeps copies of those values. On Apply it validates
 * every coefficient and intercept, then sends a Set command only for values that differ from the
 * copies taken at load. The selected mode is handled apart from those values: the radio handler
 * records it and only the Close button sends it. The EditingValues flag links the steps: handlers
 * attached at the end of Load set it, Apply clears it, and Close asks for confirmation while it is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CrossCOM.Focuser;
using CrossCOM.Device;

namespace FocusLynxSetup.SetupDialog
{
    public partial class TempCompSetupForm : Form
    {
        IFocuser my_focuser;        //The focuser provided by the main Form
        /// <summary>
        /// Each Original list holds five entries, where index 0 to 4 stands for mode A to E, and
        /// the comparisons in ApplyBTN_Click rely on that order.
        /// </summary>
        List<int> OriginalCoeffs = new List<int>(); //List of the original coefficients
        List<int> OriginalIntercepts = new List<int>(); //List of the Original intercepts
        List<string> OriginalNames = new List<string>();   //List of the original names
        Boolean EditingValues;          //Is a value edited?
        /// <summary>
        /// Stays '\0' until a mode radio button becomes checked; CloseBTN_Click uses '\0' to mean
        /// no mode should be sent.
        /// </summary>
        char newSelectedMode;           //The newly selected mode by the user     

        /// <summary>
        /// Load queries the focuser at once, so foc must already be usable when the form is shown.
        /// </summary>
        public TempCompSetupForm(IFocuser foc)
        {
            InitializeComponent();
            my_focuser = foc;
        }

        /// <summary>
        /// Populates the form with the current values
        /// </summary>
        private void TempCompSetupForm_Load(object sender, EventArgs e)
        {
            //Populate the coefficients:
            CoeffA.Text = my_focuser.Action("GetTempCoeffValue", "A");
            CoeffB.Text = my_focuser.Action("GetTempCoeffValue", "B");
            CoeffC.Text = my_focuser.Action("GetTempCoeffValue", "C");
            CoeffD.Text = my_focuser.Action("GetTempCoeffValue", "D");
            CoeffE.Text = my_focuser.Action("GetTempCoeffValue", "E");

            //Record these original values for later comparison
            OriginalCoeffs.Add(int.Parse(CoeffA.Text));
            OriginalCoeffs.Add(int.Parse(CoeffB.Text));
            OriginalCoeffs.Add(int.Parse(CoeffC.Text));
            OriginalCoeffs.Add(int.Parse(CoeffD.Text));
            OriginalCoeffs.Add(int.Parse(CoeffE.Text));

            //Populate the intercepts
            IntA.Text = my_focuser.Action("GetTempCompIntercept", "A");
            IntB.Text = my_focuser.Action("GetTempCompIntercept", "B");
            IntC.Text = my_focuser.Action("GetTempCompIntercept", "C");
            IntD.Text = my_focuser.Action("GetTempCompIntercept", "D");
            IntE.Text = my_focuser.Action("GetTempCompIntercept", "E");

            //Record these original values for later comparison
            OriginalIntercepts.Add(int.Parse(IntA.Text));
            OriginalIntercepts.Add(int.Parse(IntB.Text));
            OriginalIntercepts.Add(int.Parse(IntC.Text));
            OriginalIntercepts.Add(int.Parse(IntD.Text));
            OriginalIntercepts.Add(int.Parse(IntE.Text));

            //Populate the names
            NameA.Text = my_focuser.Action("GetTempCoeffName", "A");
            NameB.Text = my_focuser.Action("GetTempCoeffName", "B");
            NameC.Text = my_focuser.Action("GetTempCoeffName", "C");
            NameD.Text = my_focuser.Action("GetTempCoeffName", "D");
            NameE.Text = my_focuser.Action("GetTempCoeffName", "E");

            //Record the original values for later comparison
            OriginalNames.Add(NameA.Text);
            OriginalNames.Add(NameB.Text);
            OriginalNames.Add(NameC.Text);
            OriginalNames.Add(NameD.Text);
            OriginalNames.Add(NameE.Text);

            //Change which radio button is selected based on what is returned by the focuser.
            switch (my_focuser.Action("GetSelectedTempCompMode", ""))
            {
                case "A":
                    ModeA.Checked = true;
                    break;
                case "B":
                    ModeB.Checked = true;
                    break;
                case "C":
                    ModeC.Checked = true;
                    break;
                case "D":
                    ModeD.Checked = true;
                    break;
                case "E":
                    ModeE.Checked = true;
                    break;
                default:
                    throw new ApplicationException("Unknown temp comp mode returned from device.");
            }

            // Only edits made after the values were filled in count as unsaved changes.
            foreach (Control con in CoeffPanel.Controls.Cast<Control>().Concat(IntPanel.Controls.Cast<Control>()).Concat(DescriptionPanel.Controls.Cast<Control>()))
            {
                // The flag is only cleared by a successful Apply, so any keystroke after loading
                // marks the form as edited.
                con.TextChanged += (s, args) => EditingValues = true;
            }
        }

        /// <summary>
        /// Save the temperature coefficient changes to the focuser
        /// </summary>
        private void ApplyBTN_Click(object sender, EventArgs e)
        {
            // Any failure while sending commands is rethrown wrapped in an ApplicationException.
            try
            {
                //First run data validation on all the coefficients:
                List<int> NewCoeffs = new List<int>();  //List of the new coefficients
                // The designer adds CoeffA to CoeffE in that order, so NewCoeffs ends up indexed
                // the same way as OriginalCoeffs.
                foreach (Control con in CoeffPanel.Controls)
                {
                    int testVal;
                    if (!int.TryParse(con.Text, out testVal))
                    {
                        MessageBox.Show("The coefficient entered for "+con.Tag.ToString()+" is not a valid number.", "Invalid Number");
                        // Returning here leaves the device untouched because no Set command has
                        // been sent yet, and EditingValues stays set.
                        return;
                    }
                    else
                    {
                        // The bounds are inclusive, so 9999 is accepted and 10000 or -10000 is
                        // rejected.
                        if (testVal < -9999 || testVal > 9999)
                        {
                            MessageBox.Show("All coefficients must be between -9999 and 9999. The value entered for " + con.Tag.ToString() + " is out of this range.", "Invalid Number");
                            return;
                        }
                        else
                        {
                            NewCoeffs.Add(testVal);
                        }
                    }
                }
                // Then the intercepts
                List<int> NewIntercepts = new List<int>();  //List of the new intercepts
                // Intercepts are checked only after every coefficient passes, so the first bad
                // field in the order coefficients A to E, then intercepts A to E, is the one
                // reported.
                foreach (Control con in IntPanel.Controls)
                {
                    int testVal;
                    if (!int.TryParse(con.Text, out testVal))
                    {
                        MessageBox.Show("The intercept entered for " + con.Tag.ToString() + " is not a valid number.", "Invalid Number");
                        return;
                    }
                    else
                    {
                        // The intercept range, -32766 to 32766 inclusive, is wider than the range
                        // used for coefficients.
                        if (testVal < -32766 || testVal > 32766)
                        {
                            MessageBox.Show("All coefficients must be between -32766 and 32766. The value entered for " + con.Tag.ToString() + " is out of this range.", "Invalid Number");
                            return;
                        }
                        else
                        {
                            NewIntercepts.Add(testVal);
                        }
                    }
                }

                //Then save the modified values to the device

                //Coefficient changes:
                if (OriginalCoeffs[0] != NewCoeffs[0]) { my_focuser.Action("SetTempCoeffValue", "A|" + NewCoeffs[0]); }
                if (OriginalCoeffs[1] != NewCoeffs[1]) { my_focuser.Action("SetTempCoeffValue", "B|" + NewCoeffs[1]); }
                if (OriginalCoeffs[2] != NewCoeffs[2]) { my_focuser.Action("SetTempCoeffValue", "C|" + NewCoeffs[2]); }
                if (OriginalCoeffs[3] != NewCoeffs[3]) { my_focuser.Action("SetTempCoeffValue", "D|" + NewCoeffs[3]); }
                if (OriginalCoeffs[4] != NewCoeffs[4]) { my_focuser.Action("SetTempCoeffValue", "E|" + NewCoeffs[4]); }
                //Intercept changes
                if (OriginalIntercepts[0] != NewIntercepts[0]) { my_focuser.Action("SetTempCompIntercept", "A|" + NewIntercepts[0]); }
                if (OriginalIntercepts[1] != NewIntercepts[1]) { my_focuser.Action("SetTempCompIntercept", "B|" + NewIntercepts[1]); }
                if (OriginalIntercepts[2] != NewIntercepts[2]) { my_focuser.Action("SetTempCompIntercept", "C|" + NewIntercepts[2]); }
                if (OriginalIntercepts[3] != NewIntercepts[3]) { my_focuser.Action("SetTempCompIntercept", "D|" + NewIntercepts[3]); }
                if (OriginalIntercepts[4] != NewIntercepts[4]) { my_focuser.Action("SetTempCompIntercept", "E|" + NewIntercepts[4]); }
                //Name changes:
                if (OriginalNames[0] != NameA.Text) { my_focuser.Action("SetTempCoeffName", "A|" + NameA.Text); }
                if (OriginalNames[1] != NameB.Text) { my_focuser.Action("SetTempCoeffName", "B|" + NameB.Text); }
                if (OriginalNames[2] != NameC.Text) { my_focuser.Action("SetTempCoeffName", "C|" + NameC.Text); }
                if (OriginalNames[3] != NameD.Text) { my_focuser.Action("SetTempCoeffName", "D|" + NameD.Text); }
                if (OriginalNames[4] != NameE.Text) { my_focuser.Action("SetTempCoeffName", "E|" + NameE.Text); }
                // The Original lists are not updated here, so a later Apply still compares against
                // the values read at load.
                EditingValues = false;


            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error While Applying Network Settings", ex);
            }
        }

        /// <summary>
        /// Exits the form while updating the mode if it was changed.
        /// </summary>
        private void CloseBTN_Click(object sender, EventArgs e)
        {
            try
            {
                // Choosing No leaves the form open and skips sending the mode.
                if (EditingValues) //Was a value changed?
                {
                    if (MessageBox.Show("It appears as though you may have unsaved changes. Would you like to exit anyways?", "Exit?", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }
                    
                }
                //The mode was changed:
                if (newSelectedMode != '\0')
                {
                    my_focuser.Action("SetTempCompMode", newSelectedMode.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error While Closing Form", ex);
            }
            // This runs outside the try, so the form closes only after the mode command succeeded
            // or was not needed.
            this.Close();
        }

        /// <summary>
        /// Simply records which mode was selected by the user.
        /// </summary>
        private void ModeRB_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton s = sender as RadioButton;
            // A radio button that becomes unchecked also raises this event, so only the newly
            // checked one updates the mode.
            if (s.Checked)
            {
                // The designer sets each button's Tag to a single letter, so ModeC's Tag "C" gives
                // 'C'.
                newSelectedMode = s.Tag.ToString()[0];
            }
        }

        /// <summary>
        /// Prevents the user from editing the names using the characters: < > |
        /// </summary>
        private void Name_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only these three characters are blocked; for any other key the method returns and
            // the character is accepted unchanged. '|' is the separator placed between the mode
            // letter and the name in SetTempCoeffName.
            switch (e.KeyChar)
            {
                case '<':
                case '>':
                case '|':
                    break;
                default:
                    return;
            }
            MessageBox.Show("Temp Coefficient names cannot contain the following characters: '<', '>', or'|'", "Invalid Input");
            // Marking the key as handled stops the character from reaching the text box.
            e.Handled = true;
        }
    }
}
