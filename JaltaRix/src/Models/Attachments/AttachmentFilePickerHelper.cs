/*
 * Manages a scratch folder named TemporaryAttachments where attachment files are kept under the
 * name passed as guid. GetMyDocumentsLibraryPath builds the folder path and each other method
 * except CleanMediaPickerTempFolder goes through it. InitFolder and CreateLocalAttachmentPath
 * create the folder, GetLocalAttachmentStream opens a file in it, DeleteLocalAttachment removes
 * one file and Clean removes the whole folder. CleanMediaPickerTempFolder separately removes a
 * "temp" folder under the documents folder. Every method catches exceptions, reports them to
 * RaygunHelper and falls back to doing nothing, null or an empty string.
 */
using System;
using System.IO;

namespace JaltaRix.Models.Attachments
{
    public class AttachmentFilePickerHelper
    {
        private const string FolderName = "TemporaryAttachments";

        public static void InitFolder()
        {
            try
            {
                string filesDirPath = GetMyDocumentsLibraryPath();

                if (Directory.Exists(filesDirPath)) return;

                Directory.CreateDirectory(filesDirPath);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public static void Clean()
        {
            try
            {
                string filesDirPath = GetMyDocumentsLibraryPath();
                if (Directory.Exists(filesDirPath))
                {
                    // The recursive flag deletes the files inside too; without it Directory.Delete
                    // throws on a folder that still holds files.
                    Directory.Delete(filesDirPath, true);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public static void CleanMediaPickerTempFolder()
        {
            try
            {
                string tempDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "temp");
                if (Directory.Exists(tempDir))
                {
                    Directory.Delete(tempDir, true);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public static string CreateLocalAttachmentPath(string guid)
        {
            try
            {
                InitFolder();

                string directory = GetMyDocumentsLibraryPath();
                _ = Directory.CreateDirectory(directory);
                // Only a path is built; no file is created here, so the caller writes the file. An
                // empty string on failure means callers must check before using the result.
                return Path.Combine(directory, guid);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return string.Empty;
            }
        }

        public static void DeleteLocalAttachment(string guid)
        {
            try
            {
                string directory = GetMyDocumentsLibraryPath();
                // A missing folder means there is nothing to delete, so the method returns
                // quietly.
                if (!Directory.Exists(directory))
                    return;

                string filePath = Path.Combine(directory, guid);
                if (File.Exists(filePath))
                    File.Delete(filePath);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public static FileStream GetLocalAttachmentStream(string guid)
        {
            try
            {
                string directory = GetMyDocumentsLibraryPath();
                if (!Directory.Exists(directory))
                    return null;

                string filePath = Path.Combine(directory, guid);
                // The caller owns the returned stream and must dispose it to release the file.
                if (File.Exists(filePath))
                    return File.OpenRead(filePath);

                return null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        public static string GetMyDocumentsLibraryPath()
        {
            // Path.Combine does not collapse "..": for a documents path of /x/Documents the result
            // is /x/Documents/../Library/TemporaryAttachments.
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "..", "Library"), FolderName);
        }
    }
}
