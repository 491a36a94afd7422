using System;
using System.Drawing;
using System.Windows.Forms;
using Melretro.SQLdoctor.Common.Configuration;

namespace Melretro.SQLdoctor.StandardClient.Controls
{
    /// <summary>
    /// User control that displays the collected health diagnostic data.
    /// </summary>
    public partial class ServerHealthMetric : UserControl
    {
        /// <summary>
        /// Delegate to raise baseline changed event.
        /// </summary>
        /// <param name="sender">Object which raised event.</param>
        /// <param name="threshold">Changed threshold value.</param>
        public delegate void BaselineChangedHandler(ServerHealthMetric sender, long threshold);
        private string _baselineUnits = "";
        private bool _baselineUnitVisible = true;
        private const string _metricValueText = "{0} {1}";
        private const string _lblBaselineTextVar = "Normal Range ({0})";
        private const string _lblBaselineText = "Normal Range";

        private long _metricValue;
        private long _baselineHighValue = -1;
        private long _baselineLowValue = -1;
        /// <summary>
        /// Starts as the placeholder text, so an invalid first entry puts the placeholder back.
        /// </summary>
        private string previousBaselineLowValue = Low;
        private string previousBaselineHighValue = High;
        private bool nonNumberEntered = false;
        private bool baselineViolation = false;
        private const string Low = "Low";
        private const string High = "High";
        //To hide the baseline value for user .
        private const long invalidBaseLine = -1;

        public event BaselineChangedHandler BaselineMinChanged;
        public event BaselineChangedHandler BaselineMaxChanged;

        /// <summary>
        /// Metric control
        /// </summary>
        /// <param name="healthMetric">Health Metric for the control.</param>
        public ServerHealthMetric(HealthMetric healthMetric)
        {
            InitializeComponent();
            MetricName = healthMetric.Name;
            CategoryName = healthMetric.Category;
            BaselineUnits = healthMetric.BaselineUnits;
            BaselineUnitVisible = healthMetric.BaselineUnitVisible;
            if (healthMetric.Baseline != null)
            {
                if (healthMetric.Baseline.GetMin() != null)
                {
                    // No handler can be subscribed while the constructor runs, so the initial
                    // bounds raise no BaselineMinChanged or BaselineMaxChanged.
                    BaselineMin = healthMetric.Baseline.GetMin().Value;
                    txbxBaselineLow.Text=BaselineMin.ToString();
                }
                if (healthMetric.Baseline.GetMax() != null)
                {
                    BaselineMax = healthMetric.Baseline.GetMax().Value;
                    txbxBaselineHigh.Text=BaselineMax.ToString();
                }

            }

        }

        /// <summary>
        /// Get/set Metric name
        /// </summary>
        public string MetricName
        {
            get { return lblMetricName.Text; }
            set { lblMetricName.Text = value; }
        }
        /// <summary>
        /// Get/set metric Value and refresh display label
        /// </summary>
        public long MetricValue
        {
            get
            {
                return _metricValue;
            }
            set
            {
                _metricValue = value;
                lblMetricValue.Text = string.Format(_metricValueText, _metricValue, _baselineUnits);
                // Bounds are checked against every new value, so the colours follow the latest
                // reading.
                checkForBaseLineViolation();
            }
        }

        /// <summary>
        /// Get/set category name
        /// </summary>
        public string CategoryName
        {
            get { return lblCategoryName.Text; }
            set { lblCategoryName.Text = value; }
        }

        /// <summary>
        /// Get/set Baseline units
        /// </summary>
        public string BaselineUnits
        {
            get
            {
                return _baselineUnits;
            }
            set
            {
                _baselineUnits = value;
                // Units and visibility both rebuild the label, so they can be set in either order.
                lblBaseline.Text = _baselineUnitVisible ? string.Format(_lblBaselineTextVar, _baselineUnits) : _lblBaselineText;
            }
        }

        /// <summary>
        /// Get/set flag for whether or not to display BaselineUnits
        /// </summary>
        public bool BaselineUnitVisible
        {
            get { return _baselineUnitVisible; }
            set
            {
                _baselineUnitVisible = value;
                lblBaseline.Text = _baselineUnitVisible ? string.Format(_lblBaselineTextVar, _baselineUnits) : _lblBaselineText;
            }
        }

        /// <summary>
        /// Get/set Baseline Minumum value and refresh display labels
        /// </summary>
        public long BaselineMin
        {
            get { return _baselineLowValue; }
            set
            {
                // Values of -1 or below are ignored, so -1 keeps meaning "no bound". An unchanged
                // value is also ignored, so listeners hear only real changes.
                if ((value > invalidBaseLine) && (_baselineLowValue != value))
                {
                    _baselineLowValue = value;
                    if (BaselineMinChanged != null)
                    {
                        BaselineMinChanged(this,value);
                    }
                    checkForBaseLineViolation();
                }
            }
        }

        /// <summary>
        /// Get/set Baseline maximum value and refresh display labels
        /// </summary>
        public long BaselineMax
        {
            get { return _baselineHighValue; }
            set
            {
                if ((value > invalidBaseLine) && (_baselineHighValue != value))
                {
                    _baselineHighValue = value;
                    if (BaselineMaxChanged != null)
                    {
                        BaselineMaxChanged(this,value);
                    }
                    checkForBaseLineViolation();
                }
            }
        }
        /// <summary>
        /// Saves the previous text value in case user enters an invalid value.
        /// If no previous value exists - reset to Low.
        /// </summary>
        void txbxBaselineLow_Enter(object sender, EventArgs e)
        {
            previousBaselineLowValue = txbxBaselineLow.Text;
            // The placeholder is cleared without regard to case, but it is kept in the previous
            // value so that Leave can restore it.
            if (String.Compare(txbxBaselineLow.Text, Low, true) == 0)
            {
                txbxBaselineLow.Text = "";
            }
        }
        /// <summary>
        /// Validates the entered value to be numeric and changes the BaselineMin accordingly.
        /// </summary>
        void txbxBaselineLow_Leave(object sender, EventArgs e)
        {
            long val;
            // Empty text fails to parse and restores the earlier text. The key filter allows no
            // minus sign and MaxLength is 5, so typed input stays between 0 and 99999.
            if (long.TryParse(txbxBaselineLow.Text, out val))
            {
                BaselineMin = val;
            }
            else
            {
                // If the box was empty on entry, the placeholder is shown again instead of leaving
                // it blank.
                txbxBaselineLow.Text = String.IsNullOrEmpty(previousBaselineLowValue) ? Low : previousBaselineLowValue;
            }
        }

        /// <summary>
        /// Saves the previous text value in case user enters an invalid value.
        /// If no previous value exists - reset to High.
        /// </summary>
        void txbxBaselineHigh_Enter(object sender, EventArgs e)
        {
            previousBaselineHighValue = txbxBaselineHigh.Text;
            if (String.Compare(txbxBaselineHigh.Text, High, true) == 0)
            {
                txbxBaselineHigh.Text = "";
            }
        }

        /// <summary>
        /// Validates the entered value to be numeric and changes the BaselineMax accordingly.
        /// </summary>
        void txbxBaselineHigh_Leave(object sender, EventArgs e)
        {
            long val;
            if (long.TryParse(txbxBaselineHigh.Text, out val))
            {
                BaselineMax = val;
            }
            else
            {
                txbxBaselineHigh.Text = String.IsNullOrEmpty(previousBaselineHighValue) ? High : previousBaselineHighValue;
            }
        }

        /// <summary>
        /// Validates the key down event and sets a global flag nonNumberEntered if necessary.
        /// </summary>
        void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The flag is reset on every key, so one rejected key doesn't block the next one.
            nonNumberEntered = false;
            // Only top-row and keypad digits pass, plus Backspace. Keys such as Delete and the
            // arrows raise no KeyPress, so they still work.
            if ((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9) && (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9))
            {
                if (e.KeyCode != Keys.Back)
                    nonNumberEntered = true;
            }
            // With Shift held, top-row digit keys type symbols, so any key pressed with Shift
            // alone is rejected.
            if (Control.ModifierKeys == Keys.Shift)
            {
                nonNumberEntered = true;
            }
        }

        /// <summary>
        /// Validates the keypress event to discard a key press if the value is invalid.
        /// </summary>
        void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPress follows KeyDown for the same key, so it reads the flag set there.
            if (nonNumberEntered == true)
            {
                // Stops the character from being entered into the control.
                e.Handled = true;
                System.Media.SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// This procedure adjusts the color of the Metric Value, Low Baseline and High Baseline
        /// according to whether there is a base line violation.
        /// </summary>
        private void checkForBaseLineViolation()
        {
            bool valueLessThanBaseLine = false;
            // A bound still at -1 never flags a violation. Both ends of the range are inclusive:
            // with BaselineMin 10, a value of 10 stays normal and 9 turns the low box and the
            // value red.
            if (invalidBaseLine != BaselineMin && MetricValue < BaselineMin)
            {
                valueLessThanBaseLine = true;
                txbxBaselineLow.ForeColor = Color.Red;
            }
            else
            {
                // This is the same colour as the metric name label, used when the value is in
                // range.
                txbxBaselineLow.ForeColor = Color.FromArgb(75, 108, 153);
            }

            bool valueGreaterThanBaseLine = false;
            if (invalidBaseLine != BaselineMax && MetricValue > BaselineMax)
            {
                valueGreaterThanBaseLine = true;
                txbxBaselineHigh.ForeColor = Color.Red;
            }
            else
            {
                txbxBaselineHigh.ForeColor = Color.FromArgb(75, 108, 153);
            }

            // The value label turns red if either bound is broken. The other box keeps the normal
            // colour.
            baselineViolation = valueLessThanBaseLine || valueGreaterThanBaseLine;

            if (baselineViolation)
            {
                lblMetricValue.ForeColor = Color.Red;
            }
            else
            {
                lblMetricValue.ForeColor = Color.FromArgb(75, 108, 153);
            }
        }
    }
}
