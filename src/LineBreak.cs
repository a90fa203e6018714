/*
 * Helpers that split or wrap text for display. breakLines cuts by UTF-8 byte count. changeMessage
 * wraps by character count and keeps a line tally in the public length field. countLines counts
 * the lines that a separator makes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class LineBreak
{
	
	public int length = 0;	
	public LineBreak()
	{
		
	}
	
	
	//汎用的に文字列を指定した長さで改行して配列に格納するメソッド
	public string[] breakLines(string pStr ,int pTextPerLine)
	{
		// Example: "あいう" at 6 bytes gives ["あい","う"], since each character is 3 bytes.
		string[] ary = mbStrSplit(pStr,pTextPerLine);
		return ary;
	}
	
	public string changeMessage(string message ,int textLength){
		length = 0;
		
		var cnt=0;
		
		var resultMessage = "";
		
		var br = "";
		
		// Existing CRLFs are dropped and <BR> becomes CRLF, so only markup breaks and wrapping
		// breaks remain.
		message = message.Replace("\r\n",string.Empty);
		message = message.Replace("<BR>","\r\n");
		
		for(int i=0;i<message.Length;i++){
			
			if(i+1 < message.Length){
				
				br = "";
				
				br += message[i];
				br += message[i+1];
				
				Debug.Log(br);
				
				if(br =="\r\n"){
					length++;
					cnt = 0;
				}
			}
			
			
			// With textLength 3, "abcdef" becomes "abc\r\ndef" and length ends at 1.
			if((cnt+=1)>textLength){
				resultMessage+="\r\n";
				cnt=0;
				length++;
			}
			resultMessage += message[i];
		}
		
		
		return resultMessage;
	}
	
	
	public int countLines(string str ,string text){
		
		int countText = text.Length;
		
		Debug.Log("countText:"+countText);
		
		// Occurrences are found from the length lost by removing text; "a\r\nb\r\nc" with "\r\n"
		// gives 4/2+1 = 3.
		int countBr = str.Length - str.Replace(text,string.Empty).Length;
		
		Debug.Log("countBr:"+countBr);
		
		countBr /=countText;
		countBr++;
		
		return countBr;
	}
	
	private void customMethod(string str){
		
	}
	
	private string[] mbStrSplit( string inStr ,int length )
	{
	    var resultStrs = new List<string>();
	    string workString = "";
	    Encoding sjisEnc = Encoding.GetEncoding("UTF-8");
	 
	    if(inStr == null) return resultStrs.ToArray();
	    if(length < 1) return resultStrs.ToArray();
	 
	    for( int i=0; i<inStr.Length; i++ )
	    {
	        string targetCharText = inStr[i].ToString();
	        // Bytes already buffered plus the new character; an exact fit closes the line
	        // including it, and an overflow closes it without it.
	        int substractValue = sjisEnc.GetByteCount(workString) + sjisEnc.GetByteCount(targetCharText);
	        if (substractValue == length )
	        {
	            resultStrs.Add( workString+targetCharText );
	            workString = "";
	        }
	        else if( substractValue > length)
	        {
	            resultStrs.Add( workString );
	            workString = targetCharText;
	        }
	        else
	        {
	            workString = workString + targetCharText;
	        }
	    }
	    // A character wider than length on an empty buffer first adds an empty entry.
	    if (!workString.Equals(string.Empty)) resultStrs.Add( workString );
	 
	    return resultStrs.ToArray();
	}
}
