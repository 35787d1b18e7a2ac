namespace Galrano.UI_Label.SplashScreen
{
   /// <summary>
   /// This interface defines the methods that a splash screen must implement
   /// </summary>
   public interface ISplashScreen
   {
      /// <summary>
      /// Show and Close are the only calls made to a splash screen, so an implementation needs
      /// nothing more.
      /// </summary>
      void Show();

      void Close();

   }
}
