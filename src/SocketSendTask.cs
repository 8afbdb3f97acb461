/*
 * Drains a shared list of byte messages onto a socket from a background thread, sending each
 * message whole and in queue order; a send failure reports through the disconnect callback and
 * ends the loop.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class SocketSendTask
{
	public SocketSendTask(Socket sock, List<List<byte>> queue, OnDisconnectDelegate DisconnectSocket)
	{
		this.sock = sock;
		this.queue = queue;
		this.DisconnectSocket = DisconnectSocket;
		running = true;
		thread = new Thread(run);
		thread.IsBackground = true;
		thread.Start();
	}

	public void close()
	{
		if (running)
		{
			running = false;
		}
		// Clearing the callback stops this task from sending any later disconnect report.
		DisconnectSocket = null;
		try
		{
			thread.Abort();
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex);
		}
		thread = null;
	}

	private void run()
	{
		while (running)
		{
			if (!sock.Connected)
			{
				Thread.Sleep(1);
				continue;
			}
			List<byte>[] array;
			// Copying and clearing under the lock keeps producers from adding mid-snapshot, while
			// sending happens outside it.
			lock (queue)
			{
				array = queue.ToArray();
				queue.Clear();
			}
			int num = array.Length;
			if (num > 0)
			{
				for (int i = 0; i < num; i++)
				{
					List<byte> list = array[i];
					try
					{
						byte[] buffer = list.ToArray();
						int j;
						// Send may write fewer bytes than asked, so j advances by each returned
						// count until the whole message is out.
						for (j = 0; j < list.Count; j += sock.Send(buffer, j, list.Count - j, SocketFlags.None))
						{
						}
					}
					catch (System.Exception ex)
					{
						DisconnectSocket("Sending socket data error: " + ex.Message, true);
						running = false;
						break;
					}
				}
			}
			Thread.Sleep(1);
		}
		if (!running)
		{
			close();
		}
	}

	private Thread thread;

	private Socket sock;

	private List<List<byte>> queue;

	private bool running;

	private OnDisconnectDelegate DisconnectSocket;
}
