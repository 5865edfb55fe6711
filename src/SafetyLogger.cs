/*
 * Sends log text to Debug.Log in chunks of at most m_iLimitStringCount characters, or drops it in
 * the SafetyLoggerNone variant. SafetyLogger extends the chunking writer and is a singleton: the
 * first read of Instance finds one in the scene or creates it on a new GameObject.
 */
using UnityEngine;

public abstract class SafetyLoggerCore : MonoBehaviour{
	
	/// <summary>
	/// 引数を元にログ出力します。
	/// 設定した上限文字数分割してログ記録します。
	/// </summary>
	/// <returns>ロギングした回数</returns>
	/// <param name="_strLog">ロギングする文</param>
	protected abstract int _write(string _strLog);
	
	/// <summary>
	/// ログの上限文字数を設定する。
	/// 上限値を変更しない限りログは指定した文字数分割とする
	/// 設定しない場合は5000文字で初期化される
	/// </summary>
	/// <param name="_iLimit">上限文字数</param>
	public void SetLimitCount(int _iLimit)
	{
		// Zero or negative limits are ignored, so the previous limit (5000 by default) stays.
		if(0 < _iLimit)
		{
			m_iLimitStringCount = _iLimit;
		}
	}
	
	public int m_iLimitStringCount = 5000;
}

/// <summary>
/// ロギングを行うクラス
/// Debug.Logを呼ぶ回数を制御できる
/// </summary>
public class SafetyLoggerWrite : SafetyLoggerCore
{
	protected override int _write(string _strLog)
	{
		// Ceiling division: 12001 characters at limit 5000 gives (12000 / 5000) + 1 = 3 calls of
		// 5000, 5000 and 2001 characters. An empty string still gives one call with empty text.
		int iLogingCount = ((_strLog.Length - 1) / m_iLimitStringCount) + 1;

		for(int i = 0; i < iLogingCount ; i++)
		{
			int iLogCount = Mathf.Min(_strLog.Length - i*m_iLimitStringCount,m_iLimitStringCount);
			Debug.Log(_strLog.Substring(i*m_iLimitStringCount,iLogCount));
		}
		
		return iLogingCount;
	}
}

/// <summary>
/// 何もしないクラス。
/// ロギングを行いたくない時に渡す
/// </summary>
public class SafetyLoggerNone : SafetyLoggerCore
{
	protected override int _write(string _strLog)
	{
		return 0;
	}	
}


/// <summary>
/// ログを出力する時にこれを使うようにすれば
/// 範囲指定で出力するしないなど制御できる
/// </summary>
public class SafetyLogger : SafetyLoggerWrite {

	///<summary>
	/// シングルトン化
	/// AddComponentすれば空のGameObjectにもSafetyLoggerScriptをアタッチする
	///</summary>
	private static SafetyLogger instance;
	
	public static SafetyLogger Instance
	{ 
		get 
		{ 
			if (instance==null)
			{
				instance = (SafetyLogger)FindObjectOfType(typeof(SafetyLogger));
				
				if (instance == null) 
				{
					GameObject obj = new GameObject();
					obj.name = "SafetyLogger";
					obj.AddComponent<SafetyLogger>();
					instance = obj.GetComponent<SafetyLogger>();
					
					Debug.Log("Create SafetyLogger");
				}
			}
			return instance; 
		} 
	}
	
	/// <summary>
	/// 引数を元にログ出力します。
	/// 設定した上限文字数分割してログ記録します。
	/// </summary>
	/// <returns>ロギングした回数</returns>
	/// <param name="_strLog">ロギングする文</param>
	public int Write(string _strLog)
	{
		return _write(_strLog);
	}
}
