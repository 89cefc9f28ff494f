/*
 * Round-trips each Buffer value type through a byte array, and checks the range readString accepts
 * for the length prefix it reads.
 */
using System;
using Xunit;

public class BufferTests {
  [Fact]
  public void BufferReadsBackWhatWasWritten() {
    Buffer buffer = new Buffer();
    buffer.writeBool(true);
    buffer.writeInt(-49611);
    buffer.writeFloat(2.5f);
    buffer.writeChar('é');
    buffer.writeString("127.0.0.2");
    // Bool 1, int and float 4 each, char 2, then the string as a 4-byte length plus 2 bytes per
    // char: 9 chars give 18.
    Assert.Equal(1 + 4 + 4 + 2 + 4 + 18, buffer.getLength());

    Buffer read = new Buffer(buffer.getArray());
    Assert.True(read.readBool());
    Assert.Equal(-49611, read.readInt());
    Assert.Equal(2.5f, read.readFloat());
    Assert.Equal('é', read.readChar());
    Assert.Equal("127.0.0.2", read.readString());
  }

  [Fact]
  public void BufferRefusesAStringLengthItCannotHold() {
    // Lengths just outside either end are refused; 510 is the largest accepted.
    foreach (int length in new[] {-1, 511}) {
      Buffer buffer = new Buffer();
      buffer.writeInt(length);
      Assert.Throws<ArgumentOutOfRangeException>(() => new Buffer(buffer.getArray()).readString());
    }
    Buffer longest = new Buffer();
    longest.writeInt(510);
    Assert.Equal(510, new Buffer(longest.getArray()).readString().Length);
  }
}
