// namespace
namespace Galrano.Utils
{
	/// <summary>
	/// Summary description for RingBuffer.
	/// </summary>	
	public class RingBuffer
	{
		/// <summary>
		/// MaxSize of the RingBuffer (nr of elements in the buffer)
		/// </summary>
		public int MaxSize
		{
			get { return maxSize; }
		}

		/// <summary>
		/// Size of the actual RingBuffer (nr of elements in the buffer)
		/// </summary>
		public int Size
		{
			get { return size; }
		}

		// interne datenstruktur
		protected object[] buffer;
		/// <summary>
		/// begin is the slot of the first element and end the slot after the last one, so a full
		/// buffer has end equal to begin.
		/// </summary>
		protected int begin = 0;
		protected int end = 0;
		protected int maxSize = 0;
		protected int size = 0;

		public RingBuffer()
		{
			// init default size
			Init(100);
		}
		public RingBuffer(int maxElements)
		{
			// init given size
			Init(maxElements);
		}
		protected void Init(int maxElements)
		{
			// at least 2 elements
			if(2 > maxElements) maxElements = 2;
			// Sizes below 2 are raised to 2 before the array is allocated.
			maxSize = maxElements;
			buffer = new object[maxSize];
		}

		/// <summary>
		/// Returns the element at a position in the ringbuffer or null nothing is found
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public object GetElementAt(int i)
		{
			try
			{	
				// element exists?
				if(0 < size && size > i)
				{
					// i counts from the first element and wraps, e.g. maxSize 4, begin 3, i 2
					// reads slot 1.
					return buffer[(begin + i) % maxSize];
				}	
				else
				{
					return null;
				}
			}
			catch
			{
				return null; 
			}
		}

		/// <summary>
		/// Returns the last element in the ringbuffer or null nothing is found
		/// </summary>
		/// <returns></returns>
		public object GetLastElement()
		{			
			// empty?
			if(0 < size)
			{			
				// An end of 0 means the last element sits in the final slot.
				if(0 == end) return buffer[maxSize-1];
				else return buffer[end-1];
			}	
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the first element in the ringbuffer or null nothing is found
		/// </summary>
		/// <returns></returns>
		public object GetFirstElement()
		{			
			// empty?
			if(0 < size)
			{			
				return buffer[begin];
			}	
			else
			{
				return null;
			}
		}

		/// <summary>
		/// inserts an element at the begin of the ringbuffer. an exceeding element is overwritten
		/// </summary>
		/// <param name="element"></param>
		public void InsertFirstElement(object element)
		{
			// empty?
			if(0 == size)
			{
				// On an empty buffer begin stays put and end moves past the new element.
				buffer[begin] = element;
				end = (end + 1) % maxSize;
				size++;
				return;
			}			

			// decrement begin pointer, start at end if begin was at the beginning
			if(0 == begin) begin = maxSize - 1;
			else begin--;

			// write element at this begin position			
			buffer[begin] = element;

			// When full, the new begin slot held the last element, so end steps back with it.
			if(maxSize <= size)
			{
				// overwrite end (we are overwriting)
				if(0 == end)
				{
					// end is now at the end
					end = maxSize-1;
				}
				else
				{
					// decrement end pointer
					end--;
				}
			}
			else
			{
				// increment size counter (before max size is reached)
				size++;
			}
		}


		/// <summary>
		/// inserts an element at the end of the ringbuffer. an exceeding element is overwritten
		/// </summary>
		/// <param name="element"></param>
		public void InsertLastElement(object element)
		{
			// write element at this end position			
			buffer[end] = element;

			// increment end pointer			
			end = (end + 1) % maxSize;

			// When full, end equalled begin, so the first element was just overwritten and begin
			// moves on.
			if(maxSize <= size)
			{
				// overwrite begin (we are overwriting)
				begin = (begin + 1) % maxSize;
			}
			else
			{
				// increment size counter (before max size is reached)
				size++;
			}
		}

		/// <summary>
		/// removes all elements in the ringbuffer
		/// </summary>
		public bool RemoveAllElements()
		{
			if(0 < size)
			{
				size = 0;
				begin = 0;
				end = 0;

				return true;
			}
			else
			{
				// nothing to remove
				return false;
			}
		}

		/// <summary>
		/// removes the last element in the ringbuffer
		/// </summary>
		public bool RemoveLastElement()
		{
			// if we have any elements at all
			if(0 < size)
			{				
				// decrement size
				size--;

				// end steps back with wrap, so the removed slot becomes the next write position.
				if(0 == end) end = maxSize-1;
				else end--;

				return true;
			}
			else
			{
				// nothing to remove
				return false;
			}
		}

		/// <summary>
		/// removes the first element in the ringbuffer
		/// </summary>
		public bool RemoveFirstElement()
		{			
			// if we have any elements at all
			if(0 < size)
			{				
				// decrement size
				size--;
				begin = (begin + 1) % maxSize;

				return true;
			}
			else
			{
				// nothing to remove
				return false;
			}
		}
	}
}
