/*
 * Field-only record of one account that holds every value as a string, scores included.
 * WeixinLogin fills it and posts each field to the server.
 */
using UnityEngine;

public class UserData  {
	public string id;
    public string username;
    public string weixinid;
    public string weixinname;
    public string photoimage;
    public string password;
    public string tel;
    public string email;
    public string address;
    public string description;
    public string scores;
    public string sex;
    public string country;
    public string city;
    public string province;
}
