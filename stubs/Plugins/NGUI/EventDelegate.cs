// Stand-in for NGUI's EventDelegate: a callback kept in a list (onClick, onChange, onFinished...),
// and the list helpers. A callback may change the list while it runs.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj is Callback) return mCallback != null && mCallback.Equals(obj);
		EventDelegate del = obj as EventDelegate;
		return del != null && (ReferenceEquals(del, this) || (mCallback != null && mCallback.Equals(del.mCallback)));
	}

	public override int GetHashCode() { return mCallback == null ? 0 : mCallback.GetHashCode(); }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				// The callback removed entries: go on from the same place.
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			++i;
		}
	}

	// Adds the callback unless the list already holds it.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
		{
			if (d != null && d.Equals(callback)) return d;
		}
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		list.Add(new EventDelegate(callback));
	}
}
