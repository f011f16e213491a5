namespace BrewerUI.CustomControls { public class MyBellaVexBlock : System.Windows.Controls.UserControl { public void SetModel(SettingsModel M) { } } }
