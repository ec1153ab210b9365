/*
 * Posts the static ClassCode and Type to a product endpoint, stores the url field of the JSON
 * reply in ModelShopURL and sets IsRequestOK. Request sends nothing when either value is null or
 * empty. WaitForRequest only logs errors.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class HttpRequestWithMult : MonoBehaviour {

	public static WWW www;

	private WWWForm form;//http请求的表单
	
	private string requestURL;	//请求脚本的URL
	
	private string resultFromRequest; //返回的结果
	
	/*下面的参数都用静态修饰，由其它脚本手动传递进来，不随脚本的加载销毁而销毁*/		
	public static string ClassCode;  //分类码 
	public static string Type;		//请求的数据类型 typeNewProduct, typeNewForecast, typeHotSales, typeBestSeller, typeAdvancedCustomiz
	
	public static string ModelShopURL; //服务器返回的网址
	
	public static bool IsRequestOK = false;	//是否连接成功且得到返回结果
	
	//生成表单，填入想要添加的数据
	public void Request(){
		
		form = new WWWForm();
				
		requestURL = "http://203.0.113.10/api/product.php";
		
		//判断分类码和类型不为空时才进行http请求
		if(!string.IsNullOrEmpty(ClassCode) && !string.IsNullOrEmpty(Type)){
			
			form.AddField("classcode",ClassCode);
			form.AddField("type",Type);
			
			www = new WWW(requestURL,form);
			
			StartCoroutine(WaitForRequest(www));	
		}
	}
	
	
	IEnumerator WaitForRequest(WWW www){
		
		yield return www;
		
		if(www.error != null){
			
			Debug.Log("fail to request..." + www.error);
			
		}else if(www.isDone){
			
			resultFromRequest = www.text;		
			
			//测试
			MyMetadataFromCloud.ShowMsg = resultFromRequest;
			
			//获取的返回的Json数据封装成一个对象以便使用其中的值
			JsonData jDataFromRequest = JsonMapper.ToObject(resultFromRequest);	
			
			//获取返回的URL
			ModelShopURL = (string)jDataFromRequest["url"];
		
			// Nothing here resets IsRequestOK to false, so once it is set it stays true across
			// later requests.
			IsRequestOK = true;
			
		}
	}
}
