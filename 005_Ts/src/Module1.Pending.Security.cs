// Members still to be written (skeleton) that the security start-up calls and other helpers write:
// Module1.vmi (the application core) and RevitApp (the ribbon). Delete each line when the real one lands.
using System;

public partial class RevitApp
{
    public static string m_imagePath => throw new NotImplementedException("RevitApp.m_imagePath");
}
