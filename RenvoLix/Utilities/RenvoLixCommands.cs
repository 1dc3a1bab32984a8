/*
 * Declares the program's routed commands as static fields owned by RenvoLixCommands, and the
 * static constructor attaches default keyboard shortcuts to some of them. C# runs all static field
 * initializers before the static constructor body, so every command exists by the time its gesture
 * is added. Commands given no gesture here have no shortcut from this class and must be raised
 * some other way, such as by a button or menu bound to them. Handlers are attached elsewhere
 * through CommandBindings, which find these commands by reference.
 */
using System.Windows.Input;

namespace RenvoLix.Utilities
{
    class RenvoLixCommands
    {
        /// <summary>
        /// Gestures added to a RoutedCommand's InputGestures work in any element that has a
        /// CommandBinding for that command. Adding the same key combination to two commands would
        /// make the first matching binding win.
        /// </summary>
        static RenvoLixCommands()
        {
            MyDVD.InputGestures.Add(new KeyGesture(Key.D, ModifierKeys.Control));
            ShowInfo.InputGestures.Add(new KeyGesture(Key.I, ModifierKeys.Control));
            AddNewScreen.InputGestures.Add(new KeyGesture(Key.B, ModifierKeys.Control));
            // Key.D1 to D3 are the digit keys on the main row, not the numeric keypad, so Ctrl+1
            // to Ctrl+3 pick the steps.
            SelectStep1.InputGestures.Add(new KeyGesture(Key.D1, ModifierKeys.Control));
            SelectStep2.InputGestures.Add(new KeyGesture(Key.D2, ModifierKeys.Control));
            SelectStep3.InputGestures.Add(new KeyGesture(Key.D3, ModifierKeys.Control));
            // Plain arrows step the media, while Ctrl plus the same arrows (set below) navigate;
            // only the modifier tells the two pairs apart.
            StepForward.InputGestures.Add(new KeyGesture(Key.Right));
            StepRewind.InputGestures.Add(new KeyGesture(Key.Left));
            SignupWizard.InputGestures.Add(new KeyGesture(Key.W, ModifierKeys.Control));
            // Key.Oem3 is the key that carries the backtick and tilde on a US layout; on other
            // layouts the physical key can differ.
            TogglePlayEditMode.InputGestures.Add(new KeyGesture(Key.Oem3, ModifierKeys.Control));
            // Key.Next is Page Down and Key.Prior is Page Up, with no modifier.
            EnterEditMode.InputGestures.Add(new KeyGesture(Key.Next));
            ExitEditMode.InputGestures.Add(new KeyGesture(Key.Prior));
            NavigateForward.InputGestures.Add(new KeyGesture(Key.Right, ModifierKeys.Control));
            NavigateBackward.InputGestures.Add(new KeyGesture(Key.Left, ModifierKeys.Control));
        }

        /// <summary>
        /// The first argument becomes the command's Name and the second its OwnerType; neither
        /// affects routing, which goes by the object itself.
        /// </summary>
        public static RoutedCommand BackHomeScreen = new RoutedCommand("BackHomeScreen", typeof(RenvoLixCommands));
        public static RoutedCommand ShowInfo = new RoutedCommand("ShowInfo", typeof(RenvoLixCommands));
        public static RoutedCommand AddNewScreen = new RoutedCommand("AddNewScreen", typeof(RenvoLixCommands));
        public static RoutedCommand SelectStep1 = new RoutedCommand("SelectStep1", typeof(RenvoLixCommands));
        public static RoutedCommand SelectStep2 = new RoutedCommand("SelectStep2", typeof(RenvoLixCommands));
        public static RoutedCommand SelectStep3 = new RoutedCommand("SelectStep3", typeof(RenvoLixCommands));
        /// <summary>
        /// These edge-adjust commands come in fast and slow pairs for each edge, and no gesture is
        /// set for them in this class.
        /// </summary>
        public static RoutedCommand FastAjustLeftLeftEdge = new RoutedCommand("FastAjustLeftLeftEdge", typeof(RenvoLixCommands));
        public static RoutedCommand FastAjustLeftRightEdge = new RoutedCommand("FastAjustLeftRightEdge", typeof(RenvoLixCommands));
        public static RoutedCommand SlowAjustLeftLeftEdge = new RoutedCommand("SlowAjustLeftLeftEdge", typeof(RenvoLixCommands));
        public static RoutedCommand SlowAjustLeftRightEdge = new RoutedCommand("SlowAjustLeftRightEdge", typeof(RenvoLixCommands));
        public static RoutedCommand FastAjustRightLeftEdge = new RoutedCommand("FastAjustRightLeftEdge", typeof(RenvoLixCommands));
        public static RoutedCommand FastAjustRightRightEdge = new RoutedCommand("FastAjustRightRightEdge", typeof(RenvoLixCommands));
        public static RoutedCommand SlowAjustRightLeftEdge = new RoutedCommand("SlowAjustRightLeftEdge", typeof(RenvoLixCommands));
        public static RoutedCommand SlowAjustRightRightEdge = new RoutedCommand("SlowAjustRightRightEdge", typeof(RenvoLixCommands));
        public static RoutedCommand StepForward = new RoutedCommand("StepForward", typeof(RenvoLixCommands));
        public static RoutedCommand StepRewind = new RoutedCommand("StepRewind", typeof(RenvoLixCommands));
        /// <summary>
        /// The Name given here is "PlayMode", not the field name, so any code that looks commands
        /// up by Name must use that string.
        /// </summary>
        public static RoutedCommand TogglePlayEditMode = new RoutedCommand("PlayMode", typeof(RenvoLixCommands));
        public static RoutedCommand EnterEditMode = new RoutedCommand("EnterEditMOde", typeof(RenvoLixCommands));
        public static RoutedCommand ExitEditMode = new RoutedCommand("ExitEditMode", typeof(RenvoLixCommands));
        public static RoutedCommand NavigateForward = new RoutedCommand("NavigateForward", typeof(RenvoLixCommands));
        public static RoutedCommand NavigateBackward = new RoutedCommand("NavigateBackward", typeof(RenvoLixCommands));
        public static RoutedCommand FitToScreen = new RoutedCommand("FitToScreen", typeof(RenvoLixCommands));  
        public static RoutedCommand Discard = new RoutedCommand("Discard", typeof(RenvoLixCommands));  
        public static RoutedCommand Capture = new RoutedCommand("Capture", typeof(RenvoLixCommands));  
        public static RoutedCommand MyDVD = new RoutedCommand("MyDVD", typeof(RenvoLixCommands)); 
        public static RoutedCommand VideoWave = new RoutedCommand("VideoWave", typeof(RenvoLixCommands)); 
        public static RoutedCommand SignupWizard = new RoutedCommand("SignupWizard", typeof(RenvoLixCommands));
        public static RoutedCommand VisitWebSite = new RoutedCommand("VisitWebSite", typeof(RenvoLixCommands));
        public static RoutedCommand DoShare = new RoutedCommand("DoShare", typeof(RenvoLixCommands));
    }
}
