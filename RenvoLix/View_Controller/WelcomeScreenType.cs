namespace RenvoLix.View_Controller
{
   /// <summary>
   /// Way to control which welcome animation to use.
   /// </summary>
   public enum WelcomeScreenType
   {
      /// <summary>
      /// RippleWave is value 0, so an unset value selects it.
      /// </summary>
      RippleWave,
      AdCenter,
      ValletraLogo
   }
}
