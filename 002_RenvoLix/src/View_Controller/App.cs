// App.Current (CreateAccount, MainWindow.3) names the application class of App.xaml.
global using App = RenvoLix.View_Controller.MainApplication;
