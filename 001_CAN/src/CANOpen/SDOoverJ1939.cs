/*
 * Reads and writes a single object-directory value on a node, each with one 8-byte request and one
 * reply sent as 29-bit extended frames. Each call opens a receive-only buffer on the board
 * filtered by the node's address before sending, so the reply cannot arrive unobserved. It puts
 * the command byte, the little-endian index and the sub-index in bytes 0 to 3, waits up to the
 * configured timeout, then decodes the reply's command byte. Timeouts, aborts and unknown replies
 * become SDOException, and the buffer is disposed in every case.
 */
namespace CAN.CANOpen
{
  public class SDOoverJ1939
  {
    private int timeout;
    private CANBoard board;
    private uint pgn;

    public SDOoverJ1939(CANBoard board, uint pgn)
    {
      this.board = board;
      this.pgn = pgn;

      // The timeout is read once, so later changes to "sdoTimeout" do not affect an existing
      // instance.
      this.timeout = Preferences.inst().getInt("sdoTimeout");
    }

    private int getUploadSize(CANData data)
    {
      // Bits 2 and 3 of the command give the number of unused data bytes n, and the size is 4 - n:
      // 0x4F gives 1, 0x4B gives 2 and 0x43 gives 4.
      return 4 - (data.data[0] >> 2) % 4;
    }

    public SDOData getData(int sourceAddress, int index, int subIndex)
    {
      // For address 0x25, replies are filtered on 0x18EF0025 (node as source, address 0 as
      // destination), while the request at 698 goes to 0x18EF2500 (node as destination, source 0).
      int cobId = 0x18EF0000 | sourceAddress;

      FrameBuffer buffer = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly, int.MaxValue, cobId);

      try
      {
        // sdo command
        CANFrame frame = new CANFrame();
        frame.length = 4;

        // 0x40 is the upload request command.
        frame.data[0] = 0x40;
        // The index is sent little-endian: 0x1018 puts 0x18 in byte 1 and 0x10 in byte 2.
        frame.data[1] = (byte)(index % 256);
        frame.data[2] = (byte)(index / 256);
        frame.data[3] = (byte)(subIndex);
        


        // send
        frame.length = 8;
        frame.extendedFrame = true;
        frame.cobId = (int)(0x18EF0000 | ((uint)sourceAddress << 8));
        board.sendObject(frame);

        // A null result is treated as a timeout.
        CANFrame response = buffer.PopNextOrZero(timeout);
        if (response == null)
          throw new SDOException("Timeout On SDO GetData. Node: 0x" + sourceAddress.ToString("X2"), true);

        SDOData data = new SDOData();

        //analyse response
        switch (response.data[0] & 0xE0)
        {
          case 0x40:
            // With bit 0 set, the size comes from the command bits; otherwise all bytes after byte
            // 3 are taken, which is 4 bytes for an 8-byte frame.
            if ((response.data[0] & 1) > 0)
            {
              SDOData sdoData = new SDOData();
              sdoData.data = new byte[getUploadSize(response)];
              for (int i = 0; i < sdoData.data.Length; i++)
              {
                sdoData.data[i] = response.data[4 + i];
              }              
              return sdoData;
            }
            else
            {
              SDOData sdoData = new SDOData();
              sdoData.data = new byte[response.length - 4];
              for (int i = 0; i < sdoData.data.Length; i++)
              {
                sdoData.data[i] = response.data[4 + i];
              }              
              return sdoData;
            }

          case 0x80:
            // The abort code is read from bytes 4 to 7 and passed both as text and as a raw value.
            throw new SDOException("Abort On SDO GetData. Node: 0x" + sourceAddress.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2") + " Code: " + SDO.getSDOAbortCode((uint)response.getValue(4, 4)), (uint)response.getValue(4, 4));
        }

        throw new SDOException("Unknown SDO-Response Command(0x" + response.data[0].ToString("X2") + "). Node: 0x" + sourceAddress.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), false);
      }
      finally
      {
        buffer.Dispose();
      }

    }

    public void putData(int node, int index, int subIndex, byte data)
    {
      // The byte and uint overloads wrap the value in an SDOData and share the main overload.
      this.putData(node, index, subIndex, new SDOData(data));
    }
    public void putData(int node, int index, int subIndex, uint data)
    {
      this.putData(node, index, subIndex, new SDOData(data));
    }
    public void putData(int sourceAddress, int index, int subIndex, SDOData data)
    {
      int cobId = 0x18EF0000 | sourceAddress;
      FrameBuffer buffer = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly, int.MaxValue, cobId);

      try
      {
        // sdo command
        CANFrame frame = new CANFrame();

        // 0x22 is the write command, and it does not encode the payload length; payload bytes are
        // copied from byte 4 onward.
        frame.data[0] = 0x22;
        frame.length = 8;
        for (int i = 0; i < data.data.Length; i++)
        {
          frame.data[4 + i] = data.data[i];
        }        


        //header
        frame.data[1] = (byte)(index % 256);
        frame.data[2] = (byte)(index / 256);
        frame.data[3] = (byte)(subIndex);

        // send
        frame.length = 8;
        frame.extendedFrame = true;
        frame.cobId = (int)(0x18EF0000 | ((uint)sourceAddress << 8));
        board.sendObject(frame);

        CANData response = buffer.PopNextOrZero(timeout);
        if (response == null)
          throw new SDOException("Timeout On SDO PutData. Node: 0x" + sourceAddress.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), true);

        //analyse answer
        switch (response.data[0])
        {
          case 0x60:
            return;
          case 0x80:
            throw new SDOException("Abort On SDO PutData. Node: 0x" + sourceAddress.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2") + " Code: " + SDO.getSDOAbortCode((uint)response.getValue(4, 4)), (uint)response.getValue(4, 4));
        }

        throw new SDOException("Unknown SDO-Response Command(0x" + response.data[0].ToString("X2") + "). Node: 0x" + sourceAddress.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), false);
      }
      finally
      {
        buffer.Dispose();
      }
    }
  }
}
