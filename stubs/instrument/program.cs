// Stand-in for the measuring instrument that brilarex drives over a serial line (the real device cannot
// be had here). It answers the line protocol of brilarex.hardware.c_serial_device:
//   host -> device: [command][flags][points: uint16][period: uint16, 0.1 us]  (command 0 status, 1 measure, 2 cancel)
//   device -> host: status [0][bit0 = button][key: uint32]; a measurement of points+1 12-bit samples as blocks
//   [1][0][key: uint32][first sample index: uint32][data: up to 4096 bytes][CRC: XOR of the block's bytes].
// Each block is paced by its samples x period. The samples are a sine with noise, made anew per request.
// Usage: instrument <port> <key>   (the key, e.g. 0x12345678, has no default); each line on stdin toggles the button.
using System;
using System.IO.Ports;
using System.Threading;

class c_instrument
{
    static volatile bool pressed;

    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: instrument <port> <key>");
            return 2;
        }
        uint key = Convert.ToUInt32(args[1], 16);
        SerialPort port = new SerialPort(args[0]);
        port.Open();
        new Thread(() => { while (Console.ReadLine() != null) pressed = !pressed; }) { IsBackground = true }.Start();
        Console.WriteLine("ready");
        byte[] command = new byte[6];
        try
        {
            while (true)
            {
                read(port, command);
                if (command[0] == 0)
                    port.Write(new byte[] { 0, (byte)(pressed ? 1 : 0), (byte)key, (byte)(key >> 8), (byte)(key >> 16), (byte)(key >> 24) }, 0, 6);
                else if (command[0] == 1)
                    measure(port, key, BitConverter.ToUInt16(command, 2) + 1, BitConverter.ToUInt16(command, 4));
            }
        }
        catch (Exception e) when (e is System.IO.IOException || e is InvalidOperationException)
        {
            return 0;   // the line is gone
        }
    }

    static void read(SerialPort port, byte[] buffer)
    {
        for (int n = 0; n < buffer.Length; )
            n += port.Read(buffer, n, buffer.Length - n);
    }

    static void measure(SerialPort port, uint key, int points, int period)
    {
        Random random = new Random();
        double cycles = 5 + random.NextDouble() * 50, phase = random.NextDouble() * 2 * Math.PI;
        for (int first = 0; first < points; first += 2048)
        {
            int count = Math.Min(2048, points - first);
            Thread.Sleep(TimeSpan.FromTicks((long)count * period));   // 0.1 us = one tick
            if (port.BytesToRead >= 6)
            {
                byte[] command = new byte[6];
                read(port, command);
                if (command[0] == 2)
                    return;
            }
            byte[] block = new byte[6 + 4 + count * 2 + 1];
            block[0] = 1;
            BitConverter.TryWriteBytes(new Span<byte>(block, 2, 4), key);
            BitConverter.TryWriteBytes(new Span<byte>(block, 6, 4), first);
            for (int i = 0; i < count; i++)
            {
                double signal = 2048 + 1500 * Math.Sin(2 * Math.PI * cycles * (first + i) / points + phase) + random.Next(-200, 201);
                BitConverter.TryWriteBytes(new Span<byte>(block, 10 + i * 2, 2), (ushort)Math.Clamp(signal, 0, 4089));
            }
            for (int i = 0; i < block.Length - 1; i++)
                block[block.Length - 1] ^= block[i];
            port.Write(block, 0, block.Length);
        }
    }
}
