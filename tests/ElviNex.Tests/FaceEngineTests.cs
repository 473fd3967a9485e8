using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aland.Media;
using Aland.Media.Face;
using Arcface;
using Arcface.VisitorPattern;
using Cameras;
using OpenCvSharp;
using VTSFace;
using Xunit;

namespace ElviNex.Tests
{
    [Collection("cameras")]
    public class FaceEngineTests
    {
        private readonly CameraFixture cameras;

        public FaceEngineTests(CameraFixture cameras)
        {
            this.cameras = cameras;
            VTSFaceCenter.Instance.init(cameras.iniPath);
        }

        private static FaceModel faceOf(string kind)
        {
            using (Mat picture = StandInCamera.picture(kind))
            {
                return FaceManagement.Instance.getFaceModel(ImageUtils.matToBytes(picture));
            }
        }

        [Fact]
        public void CapturesBothCamerasAndRecognisesTheRegisteredFace()
        {
            Assert.Equal(0, FaceManagement.Instance.init());
            Assert.Equal(85, VTSFaceCenter.Instance.floatFazhi);
            Assert.True(VTSFaceCenter.Instance.hongwaiEnable);

            // The events fire on capture threads, so results are handed over through blocking
            // collections with timeouts.
            var frames = new BlockingCollection<Bitmap>();
            var faces = new BlockingCollection<FaceModel>();
            var irImages = new BlockingCollection<byte[]>();
            Action<FaceModel> onFace = f => faces.Add(f);
            Action<byte[]> onIr = b => irImages.Add(b);
            FaceManagement.Instance.faceDataGeted += onFace;
            FaceManagement.Instance.hongwaiImageGeted += onIr;
            try
            {
                using (PictureBox box = new PictureBox { Width = 240, Height = 320 })
                {
                    // Reading Handle creates the window handle before capture is given the
                    // control.
                    Assert.NotEqual(IntPtr.Zero, box.Handle);
                    Assert.Equal(0, VTSFaceCenter.Instance.startCaptureWithLiveness(box, -1, -1, box.Width, box.Height));
                    // the visible-light frames are shown in the control given, on its thread
                    Page.waitUntil(() => { Application.DoEvents(); return box.BackgroundImage != null; }, 5000);
                    Assert.Equal(StandInCamera.Width, box.BackgroundImage.Width);
                }
                // Subscribed only after capture has started. A frame must still arrive within 5
                // seconds.
                FaceManagement.Instance.camera.imageArrived += b => frames.Add(b);
                Assert.True(frames.TryTake(out Bitmap frame, 5000));
                Assert.Equal(StandInCamera.Width, frame.Width);
                Assert.True(faces.TryTake(out FaceModel face, 5000));
                Assert.True(irImages.TryTake(out _, 5000));
                // A feature is 2048 floats.
                Assert.Equal(2048, face.data.Length);
                Assert.InRange(face.rectangle.Width, 100, 140);
                Assert.True(VTSFaceCenter.Instance.sameRectangle(face.rectangle, face.liveRect));
                // Moving the rectangle 60 pixels must no longer count as the same face.
                Assert.False(VTSFaceCenter.Instance.sameRectangle(new Rectangle(face.liveRect.X + 60, face.liveRect.Y, face.rectangle.Width, face.rectangle.Height), face.liveRect));
                Assert.True(FaceManagement.Instance.liveness(VTSFaceCenter.Instance.hongwaifazhi));

                float[] other = faceOf("face2").data;
                // The same person must score above a different face.
                Assert.True(FaceManagement.Instance.compare(face.data, faceOf("face").data) > FaceManagement.Instance.compare(face.data, other));
                VTSFaceCenter.Instance.FacesData = new Dictionary<string, Dictionary<string, float[]>>
                {
                    { "alice", new Dictionary<string, float[]> { { "f1", faceOf("face").data } } },
                    { "bob", new Dictionary<string, float[]> { { "f1", other } } }
                };
                // Only alice is over the threshold. After her removal no one matches.
                Assert.Equal(new[] { "alice" }, VTSFaceCenter.Instance.compareFace(face.data).Keys.ToArray());
                VTSFaceCenter.Instance.FacesData.Remove("alice");
                Assert.Empty(VTSFaceCenter.Instance.compareFace(face.data));
            }
            finally
            {
                // Stopping and unsubscribing in finally keeps later tests from receiving this
                // capture's events.
                VTSFaceCenter.Instance.stopCapture();
                FaceManagement.Instance.faceDataGeted -= onFace;
                FaceManagement.Instance.hongwaiImageGeted -= onIr;
            }
            // After draining, no face may arrive within 500 ms, which shows capture really
            // stopped.
            while (faces.TryTake(out _)) { }
            Assert.False(faces.TryTake(out _, 500));
        }

        [Fact]
        public void StartingCaptureTellsWhichCameraFailed()
        {
            using (PictureBox box = new PictureBox())
            {
                VTSFaceCenter.Instance.init();
                // With index 9 second the result is 1; with index 9 first it is 2.
                Assert.Equal(1, VTSFaceCenter.Instance.startCaptureWithLiveness(box, 0, 9));
                Assert.Equal(2, VTSFaceCenter.Instance.startCaptureWithLiveness(box, 9, 1));
            }
            VTSFaceCenter.Instance.stopCapture();
            // Re-initialised so later tests start from the defaults again.
            VTSFaceCenter.Instance.init();
        }

        [Fact]
        public void ArcSoftActivationIsRefusedAndReportedAsTheCodeDoes()
        {
            Assert.Equal("", JallavikSysaniaFaceManagement.arcConfig.config.sdkKey);
            JallavikSysaniaFaceManagement arc = new JallavikSysaniaFaceManagement();
            CvCameraModel rgb = new CvCameraModel { index = 0 }, ir = new CvCameraModel { index = 1 };
            // Activation must throw, and no engine handle may be left behind.
            Exception refused = Assert.ThrowsAny<Exception>(() => { arc.createCommissionedForArc(rgb, ir, ASFDetectMode.ASF_DETECT_MODE_VIDEO, (a, b) => { }, l => { }, f => { }, m => { }); });
            Assert.Contains("refused", refused.Message);
            Assert.Equal(IntPtr.Zero, arc.arcFaceEngine.arcEngineHandle);
        }

        [Fact]
        public void ArcfaceImageConversionsKeepThePicture()
        {
            using (Mat picture = StandInCamera.picture("face"))
            {
                Bitmap bitmap = ImageUtils.matToBitmap(picture);
                byte[] jpeg = ImageUtils.getBitMapData(bitmap);
                using (Mat back = ImageUtils.bytesToMat(jpeg))
                using (Mat fromBitmap = ImageUtils.bitmapToMat(ImageUtils.BytesToBitmap(ImageUtils.matToBytes(picture))))
                {
                    Assert.Equal(picture.Size(), back.Size());
                    // L1 norm over Total() is the mean absolute difference per pixel, summed over
                    // channels. Below 6 allows for JPEG loss.
                    Assert.True(Cv2.Norm(picture, back, NormTypes.L1) / picture.Total() < 6);
                    Assert.True(Cv2.Norm(picture, fromBitmap, NormTypes.L1) / picture.Total() < 6);
                }
            }
        }
    }
}
