/*
 * Static helpers turn objects into Base64 strings or files with BinaryFormatter, or into XML
 * strings or files with XmlSerializer, and read them back. Each method builds its own formatter or
 * serializer, so they share no state and can be called in any order. BinarySerializeToString
 * produces exactly the Base64 text that BinarySerializeFromString expects. Streams are closed in
 * finally blocks, so they are released even when serialization throws.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;

public static class XMLTools
{

	#region BinarySerialization

	/// <summary>
	/// Serializes an object, or an object graph, and writes it to the specified file.
	/// </summary>
	/// <typeparam name="T">The type of object being written to the file.</typeparam>
	/// <param name="input">The object graph to be serialized.</param>
	/// <param name="path">The file to write to.</param>
	public static void SerializeBinaryToFile<T>(this T input, string path)
	{
		// FileMode.Create truncates an existing file, so a failed serialization can leave that
		// file partly written.
		FileStream s = new FileStream(path, FileMode.Create);

		BinaryFormatter formatter = new BinaryFormatter();

		try
		{
			formatter.Serialize(s, input);
		}
		catch (System.Runtime.Serialization.SerializationException exception)
		{
			UnityEngine.Debug.Log("Failed to serialize. Reason: " + exception.Message);
			// Only serialization failures are logged, and the bare throw keeps the original stack
			// trace for callers.
			throw;
		}
		finally
		{
			s.Close();
		}
	}

	public static string BinarySerializeToString<T>(T objectToSerialize)
	{
		BinaryFormatter formatter = new BinaryFormatter();

		MemoryStream ms = new MemoryStream();
		try
		{
			formatter.Serialize(ms, objectToSerialize);

			ms.Position = 0;

			// ToArray copies the whole buffer regardless of Position, and Base64 lets the binary
			// data be stored as text.
			return System.Convert.ToBase64String(ms.ToArray());

		} finally
		{
			ms.Close();
		}
	}

	public static T BinarySerializeFromString<T>(string str)
	{

		BinaryFormatter formatter = new BinaryFormatter();
		// Invalid Base64 throws FormatException here, before any stream is opened.
		Byte[] arr = Convert.FromBase64String(str);

		MemoryStream ms = new MemoryStream(arr);

		try
		{
			// The cast throws InvalidCastException if the stored graph's root is not a T.
			return (T)formatter.Deserialize(ms);
		} finally
		{
			ms.Close();
		}
	}

	#endregion

	#region XmlSerialization

	/// <summary>
	/// Serializes an object, or an object graph, and returns it as an XML string.
	/// </summary>
	/// <param name="objectInstance">The object to be serialized.</param>
	/// <returns>A string containing the serialized XML data.</returns>
	public static string XmlSerializeToString(this object objectInstance)
	{
		// Uses the runtime type, so a derived object is written as itself; a null instance throws
		// when GetType is called.
		var serializer = new XmlSerializer(objectInstance.GetType());
		var sb = new StringBuilder();

		using (TextWriter writer = new StringWriter(sb))
		{
			serializer.Serialize(writer, objectInstance);
		}

		return sb.ToString();
	}


	/// <summary>
	/// Deserializes an xml string into an object.
	/// </summary>
	/// <typeparam name="T">The type of object to be created.</typeparam>
	/// <param name="objectData">The XML string that defines the object.</param>
	/// <returns>The object created from the XML string.</returns>
	public static T XmlDeserializeFromString<T>(string objectData)
	{
		// Delegates to the Type overload and casts its result to T.
		return (T)XmlDeserializeFromString(objectData, typeof(T));
	}

	public static bool XmlCanDeserializeFromString<T>(string objectData)
	{
		var serializer = new XmlSerializer(typeof(T));
		using (System.IO.TextReader reader = new System.IO.StringReader(objectData))
		{
			using (var xmlReader = new XmlTextReader(reader))
			{
				// Stops the reader from fetching external resources, such as DTDs, that the XML
				// refers to.
				xmlReader.XmlResolver = null;
				// Only checks whether the root element fits what T's serializer expects, without
				// deserializing anything.
				return serializer.CanDeserialize(xmlReader);
			}
		}
	}

	/// <summary>
	/// Deserializes an xml string into an object.
	/// </summary>
	/// <param name="objectData">The XML string that defines the object.</param>
	/// <param name="type">The type of the object.</param>
	/// <returns>The object created from the XML string.</returns>
	public static object XmlDeserializeFromString(string objectData, Type type)
	{
		var serializer = new XmlSerializer(type);
		object result;

		using (TextReader reader = new StringReader(objectData))
		{
			result = serializer.Deserialize(reader);
		}

		return result;
	}

	/// <summary>
	/// Serializes an object, or any object graph, using Xml Serialization, and writes the result to
	/// the specified file.
	/// </summary>
	/// <typeparam name="T">The type that is being serialized.</typeparam>
	/// <param name="input">The object being serialized.</param>
	/// <param name="path">The file to which the serialized object is written.</param>
	public static void ToXmlFile<T>(this T input, string path)
	{
		// Uses the static type T rather than the runtime type that XmlSerializeToString uses.
		var serializer = new XmlSerializer(typeof(T));

        // FileMode.Create replaces any existing file at path.
        FileStream s = new FileStream(path, FileMode.Create);

        try
        {
            serializer.Serialize(s, input);
        }
        finally
        {
            s.Close();
        }
	}

	#endregion
}
