// App.Current (CreateAccount, MainWindow.Commands) names the application class of App.xaml.
global using App = RenvoLix.View_Controller.MainApplication;
