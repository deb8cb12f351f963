/*
 * Mirrors selected player preferences and scene components into one byte blob kept in cloud
 * app-state slot 0, and merges blobs that come back from that slot. Start builds a keyed table of
 * Data entries and subscribes to each entry's change notice. LateUpdate uploads the serialized
 * table once changes have been quiet for more than 10 seconds, and polls sign-in every 2 seconds
 * so it can load the slot when the player signs in. Loaded or conflicting blobs go through the
 * data setter, which gives each known key's bytes to that entry's sync, whose resolver merges
 * remote values into local ones instead of overwriting them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

using AndroidPlugin;

/// <summary>
/// Awake and Start also run in the editor because of this attribute, which is why both return early
/// unless Application.isPlaying is true.
/// </summary>
[ExecuteInEditMode]
public class Cloud : MonoBehaviour {
	

	[UnityEngine.HideInInspector]
	public static string const_version = "Version";
	/// <summary>
	/// These lists are filled in the Inspector; BuildDatas turns each element into one keyed entry
	/// of datas.
	/// </summary>
	public List<PlayerPreferenceBoolData> preferencesBool;
	public List<PlayerPreferenceIntData> preferencesInt;
	public List<PlayerPreferenceTransactionData> preferencesTransactions;
	public List<PlayerPreferenceDateTimeData> preferencesDateTime;
	public List<PlayerPreferenceArrayInt> preferenceArrayInt;
	public List<PlayerPreferenceArrayBool> preferenceArrayBool;
	public List<PlayerPreferenceArray2DInt> preferenceArray2DInt;
	public List<PlayerPreferenceArray2DBool> preferenceArray2DBool;
	public List<DataBehaviour> dataBehaviour;
	public List<DataProvider> dataProviders;
	
	public DataVersion version;
	/// <summary>
	/// Null until BuildDatas runs from Start, so dataLength, the data getter and the data setter
	/// need Start to have run first.
	/// </summary>
	public Dictionary<string,Data> datas;
	

	/// <summary>
	/// Each key is a type prefix plus a name, so an int preference whose smallName is score gets
	/// the key PlayerPreferenceIntData/score. Dictionary.Add throws ArgumentException on a
	/// duplicate key, so names must be unique within each list, and DataBehaviour game objects must
	/// have distinct names. Calling this again replaces the table and drops the old entries.
	/// </summary>
	public void BuildDatas()
	{
		datas = new Dictionary<string,Data>();
		
		datas.Add(const_version,version);
		
		foreach(DataBehaviour i in dataBehaviour)
		{
			datas.Add("DataBehaviour/"+i.gameObject.name,i);
		}
		foreach(DataProvider i in dataProviders)
		{
			// A provider contributes the Data held in its field f, not the provider object itself.
			datas.Add("DataProvider/"+i.smallName,i.f);
		}
		foreach(PlayerPreferenceBoolData i in preferencesBool)
		{
			datas.Add("PlayerPreferenceBoolData/"+i.pref.smallName,i);
		}
		foreach(PlayerPreferenceIntData i in preferencesInt)
		{
			datas.Add("PlayerPreferenceIntData/"+i.pref.smallName,i);
		}
		foreach(PlayerPreferenceTransactionData i in preferencesTransactions)
		{
			datas.Add("PlayerPreferenceTransactionData/"+i.pref.smallName,i);
		}
		foreach(PlayerPreferenceDateTimeData i in preferencesDateTime)
		{
			datas.Add("PlayerPreferenceDateTimeData/"+i.pref.smallName,i);
		}
		foreach(PlayerPreferenceArrayInt i in preferenceArrayInt)
		{
			datas.Add("PlayerPreferenceArrayInt/"+i.pref.smallName,i);
		}
		foreach(PlayerPreferenceArrayBool i in preferenceArrayBool)
		{
			datas.Add("PlayerPreferenceArrayBool/"+i.pref.smallName,i);
		}
		foreach(PlayerPreferenceArray2DInt i in preferenceArray2DInt)
		{
			datas.Add("PlayerPreferenceArray2DInt/"+i.pref.smallName,i);
		}
		foreach(PlayerPreferenceArray2DBool i in preferenceArray2DBool)
		{
			datas.Add("PlayerPreferenceArray2DBool/"+i.pref.smallName,i);
		}
	}	

	/// <summary>
	/// Looks up the scene's Cloud lazily on first use and caches it; the result is null if no Cloud
	/// exists.
	/// </summary>
	public static Cloud I{
		get{
			if(instance== null)
			{
				instance = GameObject.FindObjectOfType<Cloud>();
			}
			return instance;
		}
	}
	
	
	void Awake ()
	{
		if (!Application.isPlaying)
			return;
		// Only the cached or first-found Cloud survives; any other instance removes its own
		// component and stops.
		if(I != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
		// Persistence across scene loads is requested only for a root object; a child stays tied
		// to its parent's lifetime.
		if(!transform.parent)
			DontDestroyOnLoad(this);
	}
	static Cloud instance;
	
	
	/// <summary>
	/// Last observed sign-in state; LateUpdate compares against it to detect the moment the player
	/// signs in.
	/// </summary>
	private bool isSignedIn;
	void Start () {
		if (!Application.isPlaying)
			return;
		
		// INIT
		if(Core.IsAmazon())
			return;
		BuildDatas();
		
		foreach(KeyValuePair<string,Data> pair in datas)
		{
			if(debug)
				Debug.Log("key : "+pair.Key);
			// A change to any registered entry calls datachanged, which arms the delayed upload.
			pair.Value.register_onchange(datachanged);
		}
	}

	/// <summary>
	/// Starts with an empty handler so it can be invoked without a null check.
	/// </summary>
	public event Action OnSynchronized = ()=>{};
	/// <summary>
	/// Feeds an externally received blob into the same parse-and-merge path used by the load and
	/// conflict callbacks.
	/// </summary>
	public void DataCloud(byte[] v) {
		data = v;
	}
	

	/// <summary>
	/// Exact blob size: each entry costs its payload, two 4-byte length fields and one byte per key
	/// char. For example, Version (7 chars, 8-byte payload) costs 8 + 8 + 7 = 23 bytes.
	/// </summary>
	public int dataLength
	{
		get{
			int s = 0;
			foreach(var pair in datas)
			{
				s += pair.Value.length()+sizeof(int)*2+pair.Key.Length;
			}
			return s;
		}
	}
	
	/// <summary>
	/// The getter writes one record per entry, in the format key length (4 bytes), key bytes,
	/// payload length (4 bytes), then the payload.
	/// </summary>
	byte[] data
	{
		get
		{
			int l = dataLength;
			byte[] b = new byte[l];
			int index = 0;
			
			foreach(var pair in datas)
			{
				// size
				fillInt(pair.Key.Length,b,index);
				index+=4;
				
				// key
				for(int i=0;i<pair.Key.Length;i++)
					b[index++] = (byte)pair.Key[i];
				
				int tl = pair.Value.length();
				// len
				fillInt(tl,b,index);
				index+=4;
				
				// fill must write exactly length() bytes; otherwise every later record lands at
				// the wrong offset.
				pair.Value.fill(b,index);
				index+= tl;
			}
			
			// When every entry's fill matches its length(), l and index are equal here.
			if(debug)
				Debug.Log("serialisation : len="+l+" index="+index);
			
			return b;
		}
		// The setter first scans every record into offset and length tables, then merges, so the
		// version record is available before any other entry syncs.
		set{
			if(debug)
				Debug.Log("deserialisation : len = "+value.Length);
			
			Dictionary<string,int> data_index = new Dictionary<string,int>();
			Dictionary<string,int> data_length = new Dictionary<string,int>();

			int index = 0;
			
			// GET ALL DATA
			while(index < value.Length)
			{
				// A truncated header, a zero key length, or a negative or overrunning length ends
				// the scan. Records read before that point are still merged.
				if(value.Length - index < 4)
					break;
				int len = BitConverter.ToInt32(value,index);
				if(debug)
					Debug.Log("len="+len);
				if(len == 0)
					break;
			
				index+=4;
				if(len < 0 || len > value.Length - index)
					break;
				char[] sc = new char[len];
				for(int i=0;i<len;i++)
					sc[i]=(char)value[i+index];
				string key = new string(sc,0,len);
				index+= len;
				
				if(value.Length - index < 4)
					break;
				
				int data_len = BitConverter.ToInt32(value,index);
				if(debug)
					Debug.Log("key = "+key+" len="+data_len);
				
				index+=4;
				if(data_len < 0 || data_len > value.Length - index)
					break;
				// If a key appears twice, the later record's offset and length win.
				data_index[key] = index;
				data_length[key] = data_len;
				index+=data_len;
			}
			
			
			if(debug)
				Debug.Log("pairs ="+datas);
			// SYNC VERSION
			
			DataVersion exVersion = new DataVersion();
			// The version record is decoded into a fresh DataVersion that is passed to every
			// entry's sync as exVersion; keys with no local entry are only logged.
			if(data_index.ContainsKey(const_version))
				exVersion.sync(value,data_index[const_version],data_length[const_version],null);
			
			foreach(var pair in data_index)
			{
				if(datas.ContainsKey(pair.Key))
				{
					datas[pair.Key].sync(value,pair.Value,data_length[pair.Key],exVersion);
					if(debug)
						Debug.Log("resolve : "+pair.Key);
				}
				else
				{
					if(debug)
						Debug.Log("key not found : "+pair.Key);
				}
			}
			// Raised after every parse, even when no key matched a local entry.
			OnSynchronized();
		}
	}
	
	
	/// <summary>
	/// Writes the 4 bytes of val in machine byte order, the same order BitConverter.ToInt32 reads
	/// back.
	/// </summary>
	void fillInt(int val,byte[] data,int index)
	{
		byte[] b = BitConverter.GetBytes(val);
		
		foreach(byte b2 in b)
		{
			data[index++]=b2;
		}
	}
	
	float lastChange;
	bool cloudToSend;
	/// <summary>
	/// Each change pushes lastChange forward, so the upload waits until changes stop.
	/// </summary>
	void datachanged()
	{
		cloudToSend = true;
		lastChange = Time.time;
	}

	private float lastCheck;
	
	/// <summary>
	/// Last uploaded blob, used to skip an upload whose bytes have not changed.
	/// </summary>
	byte[] exData = null;
	
	
	bool samedata(byte[] a,byte[] b)
	{
		if(a.Length != b.Length)
			return false;
		for(int i=0;i<a.Length;i++)
		{
			if(a[i]!=b[i])
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// The flag is cleared before the comparison, so an identical blob is not retried until another
	/// change arrives.
	/// </summary>
	public void onCloudFinish()
	{
		if(cloudToSend)
		{
			if(debug)
				Debug.Log("SEND");
			byte[] newData = data;
			cloudToSend = false;
			if(exData!= null && samedata(newData,exData))
				return;
			
			exData = newData;

			// Slot 0 is the same slot that LateUpdate loads and that the conflict callback
			// resolves.
			AndroidPlugin.GameServices.AppState.updateImmediate(0,newData);
		}
	}
	
	public bool debug;
	
	void LateUpdate()
	{
		if(Core.IsAmazon())
			return;
		
		// Debounce: a change at t=30 with no later change is sent on the first frame after t=40.
		// Until some entry has changed, cloudToSend is false and this does nothing.
		if(Time.time - lastChange > 10)
		{
			onCloudFinish();
		}
		
		// Sign-in is checked every 2 seconds; only a signed-out to signed-in transition loads slot
		// 0. The result arrives later through GameServices_onStateLoaded.
		if(Time.time - lastCheck >= 2)
		{
			lastCheck = Time.time;
			bool active = AndroidPlugin.GameServices.isSignedIn();
			if(isSignedIn != active)
			{
				isSignedIn = active;
				if(isSignedIn)
					AndroidPlugin.GameServices.AppState.load(0);
			}
		}
	}
	
	/// <summary>
	/// Inspector-serializable wrapper whose f field is the Data that BuildDatas registers.
	/// </summary>
	[System.Serializable]
	public class DataProvider : ScriptField<Data>
	{
		
	}
	
	/// <summary>
	/// length() must equal the number of bytes fill writes. sync receives the whole blob plus this
	/// entry's start and size, and must read only within that slice.
	/// </summary>
	public interface Data
	{
		int length();
		void fill(byte[] data, int start);
		void sync(byte[] data, int start, int size, DataVersion exVersion);
		void register_onchange(Action onchange);
	}
	
	public abstract class DataBehaviour : MonoBehaviour , Data
	{
		public abstract int length();
		public abstract void fill(byte[] data, int start);
		public abstract void sync(byte[] data, int start, int size, DataVersion exVersion);
		public abstract void register_onchange(Action onchange);
	}

	/// <summary>
	/// Eight bytes: version_cloud, then version_app. Its sync ignores incoming bytes, so decoding
	/// leaves a fresh instance at its field defaults.
	/// </summary>
	[System.Serializable]
	public class DataVersion : Data
	{
		public int length ()
		{
			return 2 * sizeof(int);
		}
		
		public void fill (byte[] data, int start)
		{
			byte[] b = BitConverter.GetBytes(version_cloud);
			foreach(byte b2 in b)
				data[start++] = b2;

			b = BitConverter.GetBytes(version_app);
			foreach(byte b2 in b)
				data[start++] = b2;
		}
		
		public void sync (byte[] data, int start, int length, DataVersion exVersion)
		{
		}
		
		public void register_onchange(Action onchange) {}
		
		public int version_cloud = 1;
		public int version_app;
		
	}
	
	/// <summary>
	/// One byte per preference. resolveOr keeps true if either side is true; resolveAnd keeps true
	/// only if both are. On read, only the byte value 1 counts as true.
	/// </summary>
	[System.Serializable]
	public class PlayerPreferenceBoolData : Data
	{
		public enum resolver
		{
			resolveOr,
			resolveAnd
		};
		public ScriptFieldPlayerPreferenceBool pref;
		public resolver solve;
			
		public int length ()
		{
			return 1;
		}
		
		public void fill (byte[] b, int index)
		{
			b[index] = (byte)(pref.f.val?1:0);
		}
		
		public void sync (byte[] b, int index, int length, DataVersion exVersion)
		{
			if(length < 1)
				return;
			switch(solve)
			{
			case resolver.resolveAnd:
				pref.f.val &= (b[index] == 1);
				break;
			case resolver.resolveOr:
				pref.f.val |= (b[index] == 1);
				break;
			}
		}
			
		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}
		
	}
	
	/// <summary>
	/// Four bytes. resolveLarger keeps the maximum, so local 7 and remote 12 gives 12;
	/// resolveSmaller keeps the minimum.
	/// </summary>
	[System.Serializable]
	public class PlayerPreferenceIntData : Data
	{
		public enum resolver
		{
			resolveLarger,
			resolveSmaller
		};
		public ScriptFieldPlayerPreference pref;
		public resolver solve;
		
		public int length ()
		{
			return 4;
		}
		
		public void fill (byte[] b, int index)
		{
			byte[] bs = BitConverter.GetBytes(pref.f.val);
			foreach(byte a in bs)
				b[index++]=a;
		}
		
		public void sync (byte[] b, int index, int length, DataVersion exVersion)
		{
			if(length < sizeof(int))
				return;
			int l = BitConverter.ToInt32(b,index);
			switch(solve)
			{
			case resolver.resolveLarger:
				pref.f.val = Mathf.Max(pref.f.val,l);
				break;
			case resolver.resolveSmaller:
				pref.f.val = Mathf.Min(pref.f.val,l);
				break;
			}
		}
		
		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}
		
	}
	
	/// <summary>
	/// Eight bytes: val, then spent.
	/// </summary>
	[System.Serializable]
	public class PlayerPreferenceTransactionData : Data
	{
		public ScriptFieldPlayerPreferenceTransaction pref;

		public int length ()
		{
			return 2 * sizeof(int);
		}
		
		public void fill (byte[] b, int index)
		{
			byte[] bs = BitConverter.GetBytes(pref.f.val);
			foreach(byte a in bs)
				b[index++]=a;
			bs = BitConverter.GetBytes(pref.f.spent);
			foreach(byte a in bs)
				b[index++]=a;
		}
		
		public void sync (byte[] b, int index, int length, DataVersion exVersion)
		{
			if(length < 2 * sizeof(int))
				return;
			int l = BitConverter.ToInt32(b,index);
			int s = BitConverter.ToInt32(b,index+sizeof(int));
			// The remote pair is adopted when its total is higher, or when the totals tie and
			// remote val is lower. Example: local 5+3 and remote 4+4 both total 8, and 4 < 5, so
			// the local value becomes 4 with 4 spent.
			if(l + s > pref.f.val + pref.f.spent)
			{
				pref.f.unsafeForce(l,s);
			}
			if(l+s == pref.f.val + pref.f.spent && l<pref.f.val)
			{
				pref.f.unsafeForce(l,s);
			}
		}
		
		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}
		
	}

	/// <summary>
	/// Eight bytes from DateTime.ToBinary, which also keeps the DateTime Kind. resolveLarger keeps
	/// the later time; resolveSmaller keeps the earlier one.
	/// </summary>
	[System.Serializable]
	public class PlayerPreferenceDateTimeData : Data
	{
		public enum resolver
		{
			resolveLarger,
			resolveSmaller
		};
		public ScriptFieldPlayerPreferenceDateTime pref;
		public resolver solve;
		
		public int length ()
		{
			return sizeof(long);
		}
		
		public void fill (byte[] b, int index)
		{
			byte[] bs = BitConverter.GetBytes(pref.f.val.ToBinary());
			foreach(byte a in bs)
				b[index++]=a;
		}
		
		public void sync (byte[] b, int index, int length, DataVersion exVersion)
		{
			if(length < sizeof(long))
				return;
			DateTime l = DateTime.FromBinary(BitConverter.ToInt64(b,index));
			switch(solve)
			{
			case resolver.resolveLarger:
				pref.f.val = DateTime.Compare(pref.f.val,l)<0?l:pref.f.val;
				break;
			case resolver.resolveSmaller:
				pref.f.val = DateTime.Compare(pref.f.val,l)<0?pref.f.val:l;
				break;
			}
		}
		
		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}
		
	}
	
	/// <summary>
	/// Layout is a 4-byte count followed by that many 4-byte ints. sync merges only min(size,
	/// remote count) elements and stops when the slice runs out. With local size 5 and remote count
	/// 3, elements 3 and 4 are left untouched.
	/// </summary>
	[System.Serializable]
	public class PlayerPreferenceArrayInt : Data
	{
		public ScriptFieldPlayerPreferenceArrayInt pref;
		public enum resolver
		{
			resolveLarger,
			resolveSmaller
		};
		public resolver solve;
		public int size;

		public int length ()
		{
			return sizeof(int)*size+ sizeof(int);
		}
		
		public void fill (byte[] b, int index)
		{
			byte[] bs = BitConverter.GetBytes(size);
			foreach(byte a in bs)
				b[index++]=a;
			
			for(int i=0;i<size;i++)
			{
				bs = BitConverter.GetBytes(pref.f[i]);
				foreach(byte a in bs)
					b[index++]=a;
			}
		}
		
		public void sync (byte[] b, int index, int l, DataVersion exVersion)
		{
			if(l < sizeof(Int32))
				return;
			int end = index + l;
			int s = Mathf.Min(size,BitConverter.ToInt32(b,index));
			index += sizeof(Int32);
			
			for(int i=0;i<s;i++)
			{
				if(end - index < sizeof(Int32))
					return;
				int ll = BitConverter.ToInt32(b,index);
				index+=sizeof(Int32);
				switch(solve)
				{
				case resolver.resolveLarger:
					pref.f[i] = Mathf.Max(pref.f[i],ll);
					break;
				case resolver.resolveSmaller:
					pref.f[i] = Mathf.Min(pref.f[i],ll);
					break;
				}
			}
		}
		
		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}		
	}
	
	/// <summary>
	/// Layout is a 4-byte count, then one byte per element; fill writes element i at index+i after
	/// advancing past the count.
	/// </summary>
	[System.Serializable]
	public class PlayerPreferenceArrayBool : Data
	{
		public ScriptFieldPlayerPreferenceArrayBool pref;
		public enum resolver
		{
			resolveOr,
			resolveAnd
		};
		public resolver solve;
		public int size;
		
		public int length ()
		{
			return size+ sizeof(int);
		}
		
		public void fill (byte[] b, int index)
		{
			byte[] bs = BitConverter.GetBytes(size);
			foreach(byte a in bs)
				b[index++]=a;

			for(int i=0;i<size;i++)
				b[index+i] = (byte) (pref.f[i]?1:0);
		}
		
		public void sync (byte[] data, int index, int length, DataVersion exVersion)
		{
			if(length < sizeof(Int32))
				return;
			int end = index + length;
			int s = Mathf.Min(size,BitConverter.ToInt32(data,index));
			index += sizeof(Int32);
			
			for(int i=0;i<s;i++)
			{
				if(index >= end)
					return;
				bool a = data[index++]==1;
				switch(solve)
				{
				case resolver.resolveAnd:
					pref.f[i] = pref.f[i] && a;
					break;
				case resolver.resolveOr:
					pref.f[i] = pref.f[i] || a;
					break;
				}
			}
		}
		
		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}		
	}
	
	/// <summary>
	/// Layout is sizeX and sizeY, then the ints in row order: i outer, j inner. sync clamps each
	/// dimension to the local size and stops when the slice runs out.
	/// </summary>
	[System.Serializable]
	public class PlayerPreferenceArray2DInt : Data
	{
		public ScriptFieldPlayerPreferenceArray2DInt pref;
		public enum resolver
		{
			resolveLarger,
			resolveSmaller
		};
		public resolver solve;
		public int sizeX;
		public int sizeY;
		
		public int length ()
		{
			return sizeof(int)*(sizeX*sizeY)+ sizeof(int)*2;
		}
		
		public void fill (byte[] b, int index)
		{
			byte[] bs = BitConverter.GetBytes(sizeX);
			foreach(byte a in bs)
				b[index++]=a;
			bs = BitConverter.GetBytes(sizeY);
			foreach(byte a in bs)
				b[index++]=a;
			
			for(int i=0;i<sizeX;i++)
			{
				for(int j=0;j<sizeY;j++)
				{
					bs = BitConverter.GetBytes(pref.f[i,j]);
					foreach(byte a in bs)
						b[index++]=a;
				}
			}
		}
		
		public void sync (byte[] b, int index, int l, DataVersion exVersion)
		{
			if(l < 2 * sizeof(Int32))
				return;
			int end = index + l;
			int sx = Mathf.Min(sizeX,BitConverter.ToInt32(b,index));
			index += sizeof(Int32);
			int sy = Mathf.Min(sizeY,BitConverter.ToInt32(b,index));
			index += sizeof(Int32);
			for(int i=0;i<sx;i++)
			{
				for(int j=0;j<sy;j++)
				{
					if(end - index < sizeof(Int32))
						return;
					int ll = BitConverter.ToInt32(b,index);
					index+=sizeof(Int32);
					switch(solve)
					{
					case resolver.resolveLarger:
						pref.f[i,j] = Mathf.Max(pref.f[i,j],ll);
						break;
					case resolver.resolveSmaller:
						pref.f[i,j] = Mathf.Min(pref.f[i,j],ll);
						break;
					}
				}
			}
		}
		
		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}		
	}
	
	/// <summary>
	/// Same layout as the 2D int case, with one byte per cell and only the value 1 read as true.
	/// </summary>
	[System.Serializable]
	public class PlayerPreferenceArray2DBool : Data
	{
		public ScriptFieldPlayerPreferenceArray2DBool pref;
		public enum resolver
		{
			resolveOr,
			resolveAnd
		};
		public resolver solve;
		public int sizeX;
		public int sizeY;
		
		public int length ()
		{
			return (sizeX*sizeY)+ sizeof(int)*2;
		}
		
		public void fill (byte[] b, int index)
		{
			byte[] bs = BitConverter.GetBytes(sizeX);
			foreach(byte a in bs)
				b[index++]=a;
			bs = BitConverter.GetBytes(sizeY);
			foreach(byte a in bs)
				b[index++]=a;
			
			for(int i=0;i<sizeX;i++)
				for(int j=0;j<sizeY;j++)
					b[index++] = (byte) (pref.f[i,j]?1:0);
		}
		
		public void sync (byte[] b, int index, int l, DataVersion exVersion)
		{
			if(l < 2 * sizeof(Int32))
				return;
			int end = index + l;
			int sx = Mathf.Min(sizeX,BitConverter.ToInt32(b,index));
			index += sizeof(Int32);
			int sy = Mathf.Min(sizeY,BitConverter.ToInt32(b,index));
			index += sizeof(Int32);
			for(int i=0;i<sx;i++)
			{
				for(int j=0;j<sy;j++)
				{
					if(index >= end)
						return;
					bool a = b[index++]==1;
					switch(solve)
					{
					case resolver.resolveAnd:
						pref.f[i,j] = pref.f[i,j] && a;
						break;
					case resolver.resolveOr:
						pref.f[i,j] = pref.f[i,j] || a;
						break;
					}
				}
			}
		}
		
		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}		
	}

	
	/// <summary>
	/// The server blob is merged into local values through the setter. Reading data then serializes
	/// the merged local state, and that blob is sent as the resolution.
	/// </summary>
	public void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) {
		if(debug)
			Debug.Log ("GameServices_onStateConflict("+stateKey+", "+resolvedVersion+", ..., ...)");
		data = serverData;
		
		AndroidPlugin.GameServices.AppState.resolve(stateKey,resolvedVersion,data);
	}
	
	/// <summary>
	/// A null blob is logged and ignored; any other blob is merged through the setter.
	/// </summary>
	public void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
	{
		if(data == null)
		{
			if(debug)
				Debug.Log("GameServices_onStateLoaded(" + statusCode + ", " + stateKey + ", NULL)");
			return;
		}
		if(debug)
			Debug.Log("GameServices_onStateLoaded(" + statusCode + ", " + stateKey + ", ..." + data + ")");
		this.data = data;
	}
}
