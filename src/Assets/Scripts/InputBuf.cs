/*
 * Queues incoming byte arrays first in, first out; Read hands back null and false once the queue
 * is empty.
 */
using System.Collections.Generic;

public class InputBuf {
	Queue<byte[]> q=new Queue<byte[]>();

	public void Write(byte[] data_) {
		q.Enqueue(data_);
	}
	public bool Read(out byte[] data_) {
		data_=q.Count>0 ? q.Dequeue() : null;
		return data_!=null;
	}
	public void Reset() {
		q.Clear();
	}
}
