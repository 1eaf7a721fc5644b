using System;
using System.Windows;
using SinWaveMaker;

namespace SinWaveMaker
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    ///
    /// The horizontal asis is the time.  Each point on the horizontal axis is
    /// 1/44,100 of a second, and there are 44,100 of them per second.
    /// The vertical axis is the pressure.  It is measured in unitless values, where the
    /// maximum is 32,767 (32k), with greater pressures on the positive side, and lesser
    /// pressure on the negative side. A perfect sin wave should hit the maximum or
    /// minimum for each cycle.
    /// 
    public partial class MainWindow : Window
    {
        /// <summary>
        /// One WavFile instance is reused on every click, so each field is reassigned before
        /// writing.
        /// </summary>
        private readonly WavFile wavFile = new WavFile();

        public MainWindow()
        {
            InitializeComponent();
        }

        // Shows a message to the user.
        private void ShowMessage(string message)
        {
            MessageTextBlock.Text = message;
        }

        /// <summary>
        /// Validates frequency and then duration in that order. The first failure shows its message
        /// and stops, so no file is written.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Initialize wavFile properties
            wavFile.Filename = FilenameTextBox.Text;

            // Set number of channels to mono or stereo
            if (MonoRadioButton.IsChecked.Value)
                wavFile.Channels = 1;
            else if (StereoRadioButton.IsChecked.Value)
                wavFile.Channels = 2;

            //  Convert to double.  Set value only if incoming value
            //  is exactly the same and is within range.
            try
            {   double test = double.Parse(FrequencyTextBox.Text);
                // Out-of-range input is clamped by the setter, so comparing the stored value with
                // the parsed one detects the clamp and rejects the input rather than silently
                // using a different value.
                wavFile.Frequency = test;
                if (wavFile.Frequency != test) throw new FormatException();
            }
            catch
            {   ShowMessage(String.Format("ERROR: Frequency should be a positive number between {0} and {1}.", 
                    WavFile.MIN_FREQUENCY, WavFile.MAX_FREQUENCY));
                return;
            }

            //  Convert to double.  Set value only if incoming value
            //  is exactly the same and is within range.
            try
            {
                // double.Parse throws on empty or non-numeric text, and the catch below reports it
                // the same way as an out-of-range value.
                double test = double.Parse(DurationTextBox.Text);
                wavFile.Duration = test;
                if (wavFile.Duration != test) throw new FormatException();
            }
            catch
            {   ShowMessage(String.Format("ERROR: Length should be a positive number between {0} and {1}.", 
                    WavFile.MIN_DURATION, WavFile.MAX_DURATION));
                return;
            }

            // Volume percentage is always the same
            wavFile.VolumePercentage = .5;

            // Write file
            try
            {   wavFile.WriteFile();
            }
            catch
            {   ShowMessage("ERROR: The file \"" + FilenameTextBox.Text + ".wav\" could not be created.");
                // The message reports any exception from WriteFile, such as a bad path or denied
                // access, without its details.
                return;
            }

            // Let the user know of the successful operation
            MessageTextBlock.Text = "The file \"" + wavFile.Filename + ".wav\" was created successfully.";
        } // Button_Click
    } // class MainWindow: Window
} // namespace SinWaveMaker
