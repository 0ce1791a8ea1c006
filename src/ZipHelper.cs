/*
 * Turns a string into a one-entry zip archive and back. CompressString encodes the text as UTF-8,
 * writes it at maximum compression into a memory stream, and copies the stream out.
 * UncompressString reads the first entry of such an archive and decodes it as UTF-8.
 */
using UnityEngine;

using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

public class ZipHelper : MonoBehaviour 
{

public static byte[] CompressString(string data)
    {
        byte[] bufferData;
        
        using (StringWriter stringWriter = new StringWriter()) 
        { 
            UTF8Encoding utf8Encoding = new UTF8Encoding();
            bufferData = utf8Encoding.GetBytes(data.ToString());
        }
        using(Stream streamData = new MemoryStream())
        {
            using(ZipOutputStream zipStream = new ZipOutputStream(streamData))
            {
                zipStream.SetLevel(9);
        ZipEntry zipEntry = new ZipEntry("temp-filename");
        zipEntry.DateTime = System.DateTime.Now;
        zipStream.PutNextEntry(zipEntry);
        zipStream.Write(bufferData, 0, bufferData.Length);
        // Finish completes the archive before the bytes are copied out, so the returned array
        // holds the whole zip.
        zipStream.Finish();
        
        byte[] compressedBytes = new byte[streamData.Length];
        // Writing leaves the position at the end, so the stream is rewound before the read.
        streamData.Seek(0, SeekOrigin.Begin);
        streamData.Read(compressedBytes, 0, compressedBytes.Length);       
        
        zipStream.Close();
        return compressedBytes;
    }
        }
    }

public static string UncompressString(byte[] compressedData) 
{
    
  using(Stream inputStream = new MemoryStream(compressedData))
  {      
      using(ZipInputStream zipStream = new ZipInputStream(inputStream))
      {      
  // Only the first entry is read, and any further entries are ignored.
  ZipEntry entry = zipStream.GetNextEntry();
         // The buffer is sized from the entry's recorded uncompressed size.
         byte[] data = new byte[entry.Size];
        
         // A single Read may return fewer bytes than the entry size, so it reads until the entry is full
         // or the stream ends; an entry that ends short is logged.
         int uncompressedSize = zipStream.ReadAtLeast(data, data.Length, false);
         if (uncompressedSize != entry.Size)
         {
            Debug.LogError("Invalid read: " + uncompressedSize);
         }
        string decompressed = System.Text.Encoding.UTF8.GetString(data);
        return decompressed;
    }
  }
}

}
