/*
 * Groups one preallocated instance of each response and packet-header type from the network layer
 * as public fields. Every field is created along with the holder, so none starts out null.
 */
using NetComm;
using NetComm.CHttpBaseMsg;

public class ScriptHolder
{  
	// 2012-11-12 reg response
	public EnterGameRes enterGameRes = new EnterGameRes();
	
	// 2012-11-12 reg
	public RandRegRes randRegRes = new RandRegRes();
	
	// 2012-11-12 login
	public UserLoginRes userLoginRes = new UserLoginRes();

	// 2012-11-23 check charge money
	public CheckChargeMoneyResDef checkChargeMoneyRes = new CheckChargeMoneyResDef();
	
	// 2012-11-23 Http packet
	public CHttpErrorRes cHttpErrorRes = new CHttpErrorRes();
	
	public RoomInfoResDef roomInfoRes = new RoomInfoResDef();
	
	// add 2012-12-7 get seq
	public GetPhoneRegSeqRes getPhoneRegSeqRes = new GetPhoneRegSeqRes();
	
	// add 2012-12-7 phone
	public PhoneRegRes phoneRegRes = new PhoneRegRes();
	
	public PkgHeadDef pkgHead = new PkgHeadDef();
	

}
