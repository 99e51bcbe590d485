/*
 * Run by SaveImageSignal: hands the image file at the injected path to the device's photo gallery
 * and tells the injected callback whether it was saved.
 */
using System;
using System.IO;
using strange.extensions.command.impl;

public class SaveImageCommand : Command
{
    [Inject]
    public string path { get; set; }
    [Inject]
    public Action<bool> callback { get; set; }

    public override void Execute()
    {
        callback(EtceteraAndroid.saveImageToGallery(path, Path.GetFileNameWithoutExtension(path)));
    }
}
