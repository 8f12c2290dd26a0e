/*
 * Asks a server over UDP to create a village once another component sets createVillage. Update
 * starts a worker thread that sends StoredData.uid and waits for a reply. An integer reply is
 * encoded into StoredData.CryptedUidServer and raises creationOK. The next Update consumes
 * creationOK on the main thread and calls StoredData.SaveGameData().
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;
using System.Threading;
 
public class InitVillage: MonoBehaviour {

	public static bool createVillage = false;
	
	private bool creationOK = false;
	
	void Update()
	{
		
		// While a request is running, a newly set createVillage stays true and is picked up after
		// the thread clears TCreateVillageActif.
		if ( (createVillage == true) && (TCreateVillageActif == false))
		{
			createVillage = false;
			TCreateVillageActif = true;

			_CreateVillage = new Thread(new ThreadStart(TCreateVillage));

			// start thread
			_CreateVillage.Start();

		}
		
		if (creationOK == true)
		{
			
			creationOK = false;
			
			StoredData.SaveGameData();
			
		}
		
	}

	Thread _CreateVillage;
	bool TCreateVillageActif = false;
	string retourCreateVillage = "";
	
	void TCreateVillage () 
	{
		
		SocketClientUDP packet_cs_UDP_CreerVillage = new SocketClientUDP ();
		
		packet_cs_UDP_CreerVillage.Connect (
			GestionInternet.adresseServeur, 
			GestionInternet.numeroPort,
			5000);
		
		packet_cs_UDP_CreerVillage.SendUDP ("" + StoredData.uid);
		
		packet_cs_UDP_CreerVillage.ReceiveUDP ();
		
		if (packet_cs_UDP_CreerVillage.response.Equals("ConnectionReset") || packet_cs_UDP_CreerVillage.response.Equals("OperationTimeout"))
		{
			
			Debug.Log("Serveur error");
			
			
		}
		else if (packet_cs_UDP_CreerVillage.response.Length == 0)
		{
			
			Debug.Log("Empty");
			
			
		}
		else
		{
			
			int res = 0;
			// A reply that is not an integer is dropped without saving anything.
			if ( Int32.TryParse( packet_cs_UDP_CreerVillage.response, out res) )
			{
				
				StoredData.CryptedUidServer = StoredData.encode( packet_cs_UDP_CreerVillage.response );

				creationOK = true;				
				
			}
			
		}
		
		packet_cs_UDP_CreerVillage.Close();
		
		TCreateVillageActif = false;
		
	}

}
