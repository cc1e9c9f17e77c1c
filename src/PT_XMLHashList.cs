/*
 * Wraps an ArrayList of PT_XMLHashtable entries with an int indexer, Add, and two identical size
 * properties.
 */
using System.Collections;

public class PT_XMLHashList {
	public ArrayList list = new ArrayList();

	public PT_XMLHashtable this[int s] {
		// The cast yields null for a non-PT_XMLHashtable element, but an out-of-range index still
		// throws.
		get { return list[s] as PT_XMLHashtable; }
		set { list[s] = value; }
	}

	public void Add( PT_XMLHashtable eH ) {
		list.Add(eH);
	}

    // *note* CAREFUL with capitalization
    public int Count {
        get { return list.Count; }
    }

    public int length {
        get { return list.Count; }
    }
}
