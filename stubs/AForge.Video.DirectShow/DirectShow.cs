// Stand-in for AForge.NET's DirectShow video capture (AForge.Video.DirectShow), a camera device: it finds no camera.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace AForge.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; }
    }
}

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public FilterInfo(string monikerString)
        {
            MonikerString = monikerString;
            Name = monikerString;
        }

        public string Name { get; }
        public string MonikerString { get; }
    }

    /// <summary>The devices of a category: this machine has no capture device.</summary>
    public class FilterInfoCollection : List<FilterInfo>
    {
        public FilterInfoCollection(Guid category)
        {
        }
    }

    public class VideoCaptureDevice
    {
        public VideoCaptureDevice(string deviceMoniker)
        {
            Source = deviceMoniker;
        }

        public string Source { get; }
        public bool IsRunning { get; private set; }

        public event AForge.Video.NewFrameEventHandler NewFrame;

        public void Start()
        {
            IsRunning = true;
        }

        public void SignalToStop()
        {
            IsRunning = false;
        }

        public void WaitForStop()
        {
            IsRunning = false;
        }
    }
}
