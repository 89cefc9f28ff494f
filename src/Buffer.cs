/*
 * Packs values into a byte array and reads them back in the same order, using BitConverter's
 * machine byte order. One cursor serves both writes and reads. A buffer is filled through the
 * default constructor and read by wrapping received bytes with the array constructor, which starts
 * the cursor at 0. Bools take 1 byte, ints and floats 4, chars 2, and strings a length prefix plus
 * their chars.
 */
using System;

public class Buffer {
  /// <summary>
  /// Next byte to write or read; getLength reports it as the number of bytes written.
  /// </summary>
  private int index;
  private byte[] array;

  public Buffer() {
    // Fixed BUFFER_SIZE bytes; writes past the end throw rather than grow.
    array = new byte[Constants.BUFFER_SIZE];
    index = 0;
  }

  public Buffer(byte[] array) {
    this.array = array;
    this.index = 0;
  }

  public byte[] getArray() { return array; }
  public int getLength() { return index; }

  public void writeBool(bool value) {
    byte[] converted = BitConverter.GetBytes(value);

    for(int i = 0; i < converted.Length; ++i) {
      array[index + i] = converted[i];
    }
    index += converted.Length;
  }

  public void writeInt(int value) {
    byte[] converted = BitConverter.GetBytes(value);

    for(int i = 0; i < converted.Length; ++i) {
      array[index + i] = converted[i];
    }
    index += converted.Length;
  }

  public void writeFloat(float value) {
    byte[] converted = BitConverter.GetBytes(value);

    for(int i = 0; i < converted.Length; ++i) {
      array[index + i] = converted[i];
    }
    index += converted.Length;
  }

  public void writeChar(char value) {
    byte[] converted = BitConverter.GetBytes(value);

    for (int i = 0; i < converted.Length; ++i) {
      array[index + i] = converted[i];
    }
    index += converted.Length;
  }

  /// <summary>
  /// Writes a 4-byte character count and then two bytes per char, so "ab" takes 8 bytes, the layout
  /// readString expects.
  /// </summary>
  public void writeString(string value) {
    writeInt(value.Length);
    foreach(char c in value.ToCharArray()) {
      writeChar(c);
    }
  }

  public bool readBool() {
    bool value = BitConverter.ToBoolean(array, index);
    ++index;
    return value;
  }

  public int readInt() {
    int value = BitConverter.ToInt32(array, index);
    index += 4;
    return value;
  }

  public float readFloat() {
    float value = BitConverter.ToSingle(array, index);
    index += 4;
    return value;
  }

  public char readChar() {
    char value = BitConverter.ToChar(array, index);
    index += 2;
    return value;
  }

  public string readString() {
    int length = readInt();
    // Checked after the prefix is read, against the bytes left: with 10 bytes remaining, at most 5
    // chars are accepted.
    if (length < 0 || length > (array.Length - index) / 2) {
      throw new ArgumentOutOfRangeException("length");
    }
    char[] value = new char[length];
    for(int i = 0; i < length; ++i) {
      value[i] = readChar();
    }
    return new string(value);
  }



}
