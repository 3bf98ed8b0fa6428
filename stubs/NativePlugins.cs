// Plain stand-in for the Voxel Busters native plug-ins' sharing: not the plug-in. There is no share
// sheet here: what would be shared is told on standard output, one line tagged [share].
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class ShareSheet
    {
        public string Text { get; set; }

        public string ImagePath { get; private set; }

        public void AttachImageAtPath(string path) => ImagePath = path;
    }

    public class UI
    {
        public void SetPopoverPointAtLastTouchPosition()
        {
        }
    }

    public class Sharing
    {
        public void ShowView(ShareSheet sheet, Action<string> onCompletion) => Host.Tell("share", sheet.Text + " | " + sheet.ImagePath);
    }
}

public static class NPBinding
{
    public static VoxelBusters.NativePlugins.UI UI { get; } = new VoxelBusters.NativePlugins.UI();

    public static VoxelBusters.NativePlugins.Sharing Sharing { get; } = new VoxelBusters.NativePlugins.Sharing();
}
