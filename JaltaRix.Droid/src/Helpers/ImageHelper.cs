/*
 * Turns gallery images into upload-ready bytes and resolves content URIs to file paths.
 * RotateImage decodes a file, scales it, turns it upright using the EXIF angle from GetRotation
 * and re-encodes it as JPEG, falling back to the raw file bytes on any error. GetRealPathFromURI
 * asks the content resolver for the file path behind a URI. It tries the URI itself first, and
 * otherwise looks up the document's media ID in the images or video store.
 */
using System;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Util;
using System.IO;
using System.Text;
using JaltaRix.Data;
using Xamarin.Essentials;
using AndroidImage = Android.Media.Image;

namespace JaltaRix.Droid.Helpers
{
    public static class ImageHelper
    {
        /// <summary>
        /// scaleFactor multiplies both sides: a 4000x3000 photo with 0.5 becomes 2000x1500, and
        /// with an EXIF rotation of 90 the encoded JPEG is 1500x2000. quality is the JPEG quality
        /// passed to Compress, from 0 to 100.
        /// </summary>
        public static byte[] RotateImage(string path, float scaleFactor, int quality = 100)
        {
            try
            {
                byte[] imageData;

                var bitmapTemp = BitmapFactory.DecodeFile(path);
                var rotate = GetRotation(path);

                var scaledWidth = (int)((float)bitmapTemp.Width * scaleFactor);
                var scaledHeight = (int)((float)bitmapTemp.Height * scaleFactor);

                var scaledBmp = Bitmap.CreateScaledBitmap(bitmapTemp, scaledWidth, scaledHeight, true);

                var rotatedBmp = scaledBmp;

                // With no rotation, scaledBmp and rotatedBmp are the same object and it is
                // released once, below. Otherwise the scaled copy is freed here as soon as the
                // rotated copy exists.
                if (rotate != 0)
                {
                    Matrix matrix = new Matrix();
                    matrix.PostRotate(rotate);
                    rotatedBmp = Bitmap.CreateBitmap(scaledBmp, 0, 0, scaledBmp.Width, scaledBmp.Height, matrix, true);
                    scaledBmp.Recycle();
                    scaledBmp.Dispose();
                }

                using (MemoryStream mStream = new MemoryStream())
                {
                    rotatedBmp.Compress(Bitmap.CompressFormat.Jpeg, quality, mStream);
                    imageData = mStream.ToArray();
                }

                bitmapTemp?.Dispose();
                rotatedBmp?.Dispose();

                GC.Collect();

                return imageData;
            }
            catch (Exception e)
            {
                // Any failure, including a file that cannot be decoded, returns the original bytes
                // unscaled and unrotated. If the file cannot be read either, that exception
                // escapes to the caller.
                return File.ReadAllBytes(path);
            }
        }

        static int GetRotation(string filePath)
        {
            using var ei = new ExifInterface(filePath);

            // A missing tag defaults to 1, the normal orientation. Mirrored orientations also fall
            // to the default, so only the three plain rotations produce a non-zero angle.
            var orientation = (Orientation)ei.GetAttributeInt(ExifInterface.TagOrientation, 1);
            switch (orientation)
            {
                case Orientation.Rotate90:
                    return 90;
                case Orientation.Rotate180:
                    return 180;
                case Orientation.Rotate270:
                    return 270;
                default:
                    return 0;
            }
        }

        public static string GetRealPathFromURI(Android.Net.Uri contentURI)
        {
            var context = Xamarin.Essentials.Platform.CurrentActivity;
            ICursor cursor = null;

            try
            {
                string filePath = string.Empty;
                cursor = context.ContentResolver.Query(contentURI, null, null, null, null);
                // An empty cursor makes the reads below throw, which ends in the catch with a
                // toast and a null result.
                cursor.MoveToFirst();
                var columnIndex = cursor.GetColumnIndex(MediaStore.MediaColumns.Data);

                // When the provider exposes the data column, its value is the path and no second
                // lookup is needed.
                if (columnIndex != -1)
                {
                    var fileMediaType = context.ContentResolver.GetType(contentURI);
                    var columnIndexId = cursor.GetColumnIndex(MediaStore.MediaColumns.Id);

                    filePath = cursor.GetString(columnIndex);
                    return filePath;
                }
                else
                {
                    // Document IDs have the form type:number, so "image:42" yields the type
                    // "image" and the media ID "42"; an ID without a colon throws and ends in the
                    // catch.
                    var wholeID = DocumentsContract.GetDocumentId(contentURI);

                    var id = wholeID.Split(':')[1];

                    var selection = "_id=?";
                    var column = "_data";
                    var projection = new[] { column };

                    var internalContentUri = MediaStore.Images.Media.InternalContentUri;
                    var externalContentUri = MediaStore.Images.Media.ExternalContentUri;

                    // Only "video" switches to the video tables; "image" and any other prefix keep
                    // the image tables and the _data column.
                    switch (wholeID.Split(':')[0])
                    {
                        case "video":
                            internalContentUri = MediaStore.Video.Media.InternalContentUri;
                            externalContentUri = MediaStore.Video.Media.ExternalContentUri;
                            selection = "_id=?";
                            column = "_data";
                            break;
                        case "image":
                            selection = "_id=?";
                            projection = new[] { "_data" };
                            break;
                    }

                    projection = new[] { column };

                    cursor = context.ContentResolver.Query(
                    internalContentUri, projection, selection, new[] { id }, null);

                    // The internal store is queried first, and the external one only when the
                    // internal query returns no rows.
                    if (cursor.Count == 0)
                    {
                        cursor = context.ContentResolver.Query(
                            externalContentUri, projection, selection, new[] { id }, null);

                    }

                    var dataColumnIndex = cursor.GetColumnIndexOrThrow(column);

                    cursor.MoveToFirst();
                    filePath = cursor.GetString(dataColumnIndex);


                    return filePath;
                }
            }
            catch (Exception e)
            {
                // Failures are shown to the user as a toast, and the method returns null instead
                // of throwing.
                Android.Widget.Toast.MakeText(context, "Unable to get path", Android.Widget.ToastLength.Long).Show();
            }
            finally
            {
                cursor?.Close();
            }
            return null;
        }
    }
}
