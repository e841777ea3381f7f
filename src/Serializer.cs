/*
 * Converts objects to JSON strings or binary bytes and back, choosing the format from the generic
 * type arguments. It can also gather a text trace of each step. StartDebugging opens the trace
 * list, serialize and deserialize calls append to it while it exists, and EndDebugging returns it
 * as one newline-joined string. The lazily created singleton's constructor sets up the static
 * formatter, so an instance must exist before binary calls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


public class Serializer
{
  private static Serializer m_instance;
  /// <summary>
  /// Static, but assigned in the constructor, so each new Serializer replaces it.
  /// </summary>
  static BinaryFormatter binaryFormatter;
  /// <summary>
  /// Null until StartDebugging runs; the generic methods check for null before appending.
  /// </summary>
  static List<string> m_debugList;

  public Serializer()
  {
    binaryFormatter = new BinaryFormatter();
  }


  public void StartDebugging(string header)
  {
    m_debugList = new List<string>();
    m_debugList.Add("***** STARTING SERIALIZER DEBUGGING (" + header + ") ******");
  }


  public string EndDebugging(string header)
  {
    m_debugList.Add("***** ENDING SERIALIZER DEBUGGING (" + header + ") ******");
    // The list is cleared but kept, so later calls keep appending until the next StartDebugging
    // replaces it.
    string retVal = string.Join("\n", m_debugList.ToArray());
    m_debugList.Clear();
    return retVal;
  }


  // retains backwards compatibility with older code, do not use, use generic function instead
  public byte[] GetSerializedData(object objectToSerialize)
  {
    MemoryStream byteStream = new MemoryStream();
    binaryFormatter.Serialize(byteStream, objectToSerialize);
    byte[] byteArray = byteStream.ToArray();
    // An empty result is noted in the trace list instead of raising an error.
    if (byteArray.Length == 0)
    {
      m_debugList.Add("object '" + objectToSerialize + "' did not serialize!");
    }
    return byteArray;
  }


  public T GetSerializedData<T>(object objectToSerialize, bool outputResultToLog = false)
  {
    T serializedData = default(T);
    outputResultToLog = true;

    // The format follows T: string means JSON through JsonUtility, byte[] means BinaryFormatter,
    // and any other type throws.
    if (typeof(T).Equals(typeof(string)))
    {
      string json = JsonUtility.ToJson(objectToSerialize);
      // The double cast through object lets the generic method return the concrete string as T.
      serializedData = (T)(object)json;
      if (outputResultToLog && (m_debugList != null))
      {
        m_debugList.Add(objectToSerialize.GetType().Name + ": json=" + json);
      }
    }
    else if (typeof(T).Equals(typeof(byte[])))
    {
      MemoryStream byteStream = new MemoryStream();
      binaryFormatter.Serialize(byteStream, objectToSerialize);
      serializedData = (T)(object)byteStream.ToArray();
      if (outputResultToLog && (m_debugList != null))
      {
        m_debugList.Add(objectToSerialize.GetType().Name + ": bytes=" + ShowBytesAsString((byte[])(object)serializedData));
      }
    }
    else
    {
      throw new InvalidOperationException("GetSerializedData<" + typeof(T).Name
                                          + ">: could not serialize object of type " + objectToSerialize.GetType().Name + ": type not supported");
    }

    return serializedData;
  }

  public T GetDeserializedData<T, U>(U serializedData)
  {
    T retVal = default(T);

    // The format is chosen by U, the input's type: a string is read as JSON and a byte[] as
    // binary, while T only types the result.
    if (typeof(U) == typeof(string))
    {
      string json = (string)(object)serializedData;
      try
      {
        // On a parse failure, the error is logged and default(T) is returned, so callers get null
        // or zero instead of an exception.
        retVal = JsonUtility.FromJson<T>(json);
      }
      catch (Exception e)
      {
        string msg = "GetSerializedData < " + typeof(T).Name + ", " + typeof(U).Name + " >: "
                     + serializedData.GetType().Name + " FAILED: json=" + json + "\nException: " + e;
        Debug.LogError(msg);
        if (m_debugList != null)
        {
          m_debugList.Add(msg);
        }
      }
    }
    else if (typeof(U).Equals(typeof(byte[])))
    {
      MemoryStream byteStream = new MemoryStream((byte[])(object)serializedData);
      try
      {
        // The cast to T is inside the try, so a type mismatch also ends in the log and default(T).
        retVal = (T)binaryFormatter.Deserialize(byteStream);
      }
      catch (Exception e)
      {
        Debug.LogError(e);
        if (m_debugList != null)
        {
          m_debugList.Add(serializedData.GetType().Name + " FAILED: bytes=" + ShowBytesAsString((byte[])(object)serializedData) + "\nException: " + e);
        }
      }
    }
    else
    {
      throw new InvalidOperationException("GetDeserializedData<" + typeof(T).Name + ", " + typeof(U).Name
                                          + ">: could not serialize object of type " + serializedData.GetType().Name + ": type not supported");
    }

    return retVal;
  }


  private static string ShowBytesAsString(byte[] bytes)
  {
    // BitConverter gives "0A-FF" for the bytes 10 and 255; removing the dashes yields "0AFF".
    return BitConverter.ToString(bytes).Replace("-", string.Empty);
  }


  public static Serializer singleton
  {
    get
    {
      if (m_instance == null)
      {
        m_instance = new Serializer();
      }

      return m_instance;
    }
  }
}
