/*
 * Shows a thank-you message and, about one second after it is created, calls Finish once.
 */
using BrewerUI.Localization;
using Alvavex.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BrewerUI.Feedback
{
    public partial class FeedbackThanks : UserControl
    {
        private System.Windows.Threading.DispatcherTimer Timer;
        private Action Finish;
        public FeedbackThanks(Action Finish)
        {
            InitializeComponent();
            this.Finish = Finish;
            Timer = new System.Windows.Threading.DispatcherTimer();
            Timer.Interval = TimeSpan.FromSeconds(1);
            Timer.Tick += TimerTick;
            Timer.Start();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            // Stopping the timer and removing the handler before Finish makes this a one-shot, so
            // Finish is never called twice.
            Timer.Stop();
            Timer.Tick -= TimerTick;
            Finish();
        }
    }
}
