/*
 * Checks that GameUtil.IsDiskFull accepts only IOExceptions that report running out of space, with
 * a real write to /dev/full where that device exists.
 */
using System;
using System.IO;
using Xunit;

public class GameUtilTests
{
    [Fact]
    public void DiskFullIsOnlyAnOutOfSpaceIoError()
    {
        if (File.Exists("/dev/full"))
        {
            IOException full = Assert.ThrowsAny<IOException>(() => File.WriteAllBytes("/dev/full", new byte[1]));
            Assert.True(GameUtil.IsDiskFull(full));
        }
        Assert.True(GameUtil.IsDiskFull(new IOException("full", unchecked((int)0x80070070))));
        Assert.False(GameUtil.IsDiskFull(new FileNotFoundException("missing")));
        // The same code on a plain Exception is rejected, so the IOException type is required, not
        // the number alone.
        Assert.False(GameUtil.IsDiskFull(new Exception("full", null) { HResult = 112 }));
    }
}
