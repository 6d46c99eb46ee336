// Stand-in for AForge.NET's DirectShow video capture (AForge.Video.DirectShow), a camera device: one camera that, while it
// runs, sends a plain grey frame ten times a second.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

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
        internal FilterInfo(string monikerString)
        {
            MonikerString = monikerString;
            Name = monikerString;
        }

        public string Name { get; }
        public string MonikerString { get; }
    }

    /// <summary>The devices of a category: the one stand-in camera.</summary>
    public class FilterInfoCollection : List<FilterInfo>
    {
        public FilterInfoCollection(Guid category)
        {
            // Only one device, named Camera, is listed whatever hardware is attached; AForge lists
            // the system's real capture devices.
            if (category == FilterCategory.VideoInputDevice) Add(new FilterInfo("Camera"));
        }
    }

    public class VideoCaptureDevice
    {
        private Timer _timer;

        /// <summary>
        /// The moniker is ignored here: every device sends the same grey frames.
        /// </summary>
        public VideoCaptureDevice(string deviceMoniker)
        {
        }

        public bool IsRunning { get; private set; }

        public event AForge.Video.NewFrameEventHandler NewFrame;

        public void Start()
        {
            IsRunning = true;
            _timer = new Timer(state => SendFrame(), null, 0, 100);
        }

        public void SignalToStop()
        {
            IsRunning = false;
            _timer?.Dispose();
        }

        private void SendFrame()
        {
            using (var frame = new Bitmap(640, 480))
            {
                using (Graphics graphics = Graphics.FromImage(frame)) graphics.Clear(Color.Gray);
                NewFrame?.Invoke(this, new NewFrameEventArgs(frame));
            }
        }
    }
}
